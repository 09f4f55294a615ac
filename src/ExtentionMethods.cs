/*
 * Extension methods that stretch a UI RectTransform inside its parent by edge insets, then set its
 * Z offset and scale. The GameObject and Transform overloads fetch the RectTransform and repeat
 * the steps of the RectTransform overload.
 */
using UnityEngine;

public static class ExtentionMethods
{
	
	//修改RectTransform
	//参数：
	//	RectData：相对其父物体的边距（左、右、上、下）
	//	PosZ : Z轴偏移值
	//	Scale : 缩放
	public static void SetRectData( this GameObject thisObject , Vector4 RectData , float PosZ , Vector3 Scale )
	{
		RectTransform ThisRect = thisObject.GetComponent<RectTransform>();
		
		ThisRect.localPosition = new Vector3(0,0,PosZ);
		
		// Inset order is left, right, top, bottom. For example, right 10 and top 5 give offsetMax
		// (-10, -5).
		ThisRect.offsetMin=new Vector2(RectData.x,RectData.w);	
		ThisRect.offsetMax=new Vector2(-RectData.y,-RectData.z);
		
		ThisRect.localScale = Scale;
	}
	
	public static void SetRectData( this Transform thisObject , Vector4 RectData , float PosZ , Vector3 Scale )
	{
		RectTransform ThisRect = thisObject.GetComponent<RectTransform>();
		
		ThisRect.localPosition = new Vector3(0,0,PosZ);
		
		ThisRect.offsetMin=new Vector2(RectData.x,RectData.w);	
		ThisRect.offsetMax=new Vector2(-RectData.y,-RectData.z);
		
		ThisRect.localScale = Scale;
	}
	
	public static void SetRectData( this RectTransform thisRect , Vector4 RectData , float PosZ , Vector3 Scale )
	{
		thisRect.localPosition = new Vector3(0,0,PosZ);
		
		thisRect.offsetMin=new Vector2(RectData.x,RectData.w);	
		thisRect.offsetMax=new Vector2(-RectData.y,-RectData.z);
		
		thisRect.localScale = Scale;
	}
}
