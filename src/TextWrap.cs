using UnityEngine;

// Word Wraps to the first message which is larger than the wrapPoint.
public class TextWrap : MonoBehaviour {
	
	public int wrapPoint;
	
	public bool hyphen = true;
	
	// the method to set
	public void Wrapping() {
		//text to wrap
		string t = gameObject.GetComponent<TextMesh>().text;
		
		//add a space to get the end word
		t = " "+t;
		
		//declare a string variable
		string s = "";
		
		//till then we need to seperate the first message and after that message
		//we need to declare the wrapPoint as a temp variable
		int p = wrapPoint;
		
		// the position of each character in the original string
		int i = 0;
		
		int b = 0;
		int c = 0;
		
		int k = 0;
		
		string nullStr = "";
		
		// A leading space is added so that b, the index of the last break, can start at 0 and each
		// piece is taken from b+1.
		while(i <= t.Length) {
			i++;
			// completes the loop once reach the string length
			if(i >= t.Length) {
				// Copies the rest after the last break; with t of length 10 and b 4, j is 6 and
				// five characters from index 5 are taken.
				int j = t.Length - b;
				s = s + t.Substring(b+1,j-1);
				break;
			}
			
			// if the character is a space, the position marker will be updated for hyphen insertion
			if(t[i] == ' ') {
				c = i;
			}
			
			// if the character is a space and longer than the wrapPoint, carriage will be returned and wrap point updated
			if(t[i] == ' ' && i >= p) {
				// The piece runs from after the last break up to and including this space, so the
				// space stays at the line end before the newline.
				k = i-b;
				nullStr = t.Substring(b+1,k)+"\n";
				s = s+nullStr;
				p = i + wrapPoint;
				b = i;
			}
			
			// if the character is not a space and longer than the wrapPoint, loop will start back through the string until previous space is found
			if(t[i] != ' ' && i >= p) {
				// Scanning back from i, every space found rewrites the break, so the last one kept
				// is the space closest to b.
				for(int n = i; n > b; n--) {
					if(t[n] == ' ') {
						k = n-b;
						nullStr = t.Substring(b+1,k)+"\n";
						s = s+nullStr;
						p = n + wrapPoint;
						b = n;
					}
				}
			}
			
			// if the character is longer than the wrap point and no space is found in the substring, a hyphen will be added
			if(hyphen) {
				// c is the last space seen; once more than wrapPoint characters pass without one,
				// the word is cut at i and ends with a hyphen.
				int h = i - c;
				if(h > wrapPoint) {
					k = i-b;
					nullStr = t.Substring(b+1,k)+"-\n";
					s = s+nullStr;
					p = i + wrapPoint;
					b = i;
					c = i;
				}
			}
		}
		gameObject.GetComponent<TextMesh>().text = s;
	}
}
