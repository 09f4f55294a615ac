using UnityEngine;

public static class ExtentionMethod
{
	public static void SetAspectPosition(this GameObject thisGameObject,	// this position
	                                     bool createAnchorBasedOnSize,	// create anchor from size of object (it's like align object based on it's edge)
	                                     Vector3 basePosition) {		// base position to move, z should be zero
		
		SetAspectPositionTransform(thisGameObject.transform, createAnchorBasedOnSize, basePosition);
	}

	public static void SetAspectPosition(this Transform thisTransform,	// this position
	                                     bool createAnchorBasedOnSize,	// create anchor from size of object (it's like align object based on it's edge)
	                                     Vector3 basePosition) {		// base position to move, z should be zero
		
		SetAspectPositionTransform(thisTransform, createAnchorBasedOnSize, basePosition);
	}
	
	public static void SetAspectPositionTransform(Transform thisTransfrom,	// this position
	                                              bool createAnchorBasedOnSize,	// create anchor from size of object (it's like align object based on it's edge)
	                                              Vector3 basePosition) {		// base position to move, z should be zero
		
		if(createAnchorBasedOnSize == true)
		{
			if(thisTransfrom.GetComponent<Renderer>() != null)
			{
				// On a square screen with a renderer present, neither branch runs and the position
				// stays as it was.
				if(Screen.width > Screen.height)
				{
					// Mathf.Sign returns 1 for zero, so an element at x=0 is treated as lying on
					// the positive side.
					float extraX = thisTransfrom.GetComponent<Renderer>().bounds.size.x/2 * Mathf.Sign(basePosition.x);	// get how wide is this object
					// The outer edge is scaled rather than the center, then moved back by half the
					// width. For example, x=100, width 40 (extraX=20) and multiplier 1.5 gives
					// (100+20)*1.5-20 = 160, so the edge lands at 180.
					thisTransfrom.localPosition = new Vector3( (basePosition.x + extraX)*UIAspectManager.instance.AspectMultiplier_X - extraX,
					                                          basePosition.y*UIAspectManager.instance.AspectMultiplier_Y,
					                                          basePosition.z);
				}
				else if(Screen.height > Screen.width)
				{
					float extraY = thisTransfrom.GetComponent<Renderer>().bounds.size.y/2 * Mathf.Sign(basePosition.y);	// get how tall is this object
					thisTransfrom.localPosition = new Vector3(basePosition.x*UIAspectManager.instance.AspectMultiplier_X,
					                                          (basePosition.y + extraY)*UIAspectManager.instance.AspectMultiplier_Y - extraY,
					                                          basePosition.z);
				}
			}
			else
			{
				// With no renderer there is no size to anchor on, so the plain scaling below is
				// used instead.
				createAnchorBasedOnSize = false;
			}
		}
		if(createAnchorBasedOnSize == false)
		{
			// Only the x and y values are scaled; z is kept as given.
			thisTransfrom.localPosition = new Vector3(basePosition.x*UIAspectManager.instance.AspectMultiplier_X,
			                                          basePosition.y*UIAspectManager.instance.AspectMultiplier_Y,
			                                          basePosition.z);
		}
	}
}
