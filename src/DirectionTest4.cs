/*
 * Holds two public static flags, test and create, both starting true.
 */
using UnityEngine;

public class DirectionTest4 : MonoBehaviour {

	public static bool test=true;
	public static bool create=true;
	
	void Start () {
	}

	void Update () {
		if(test){
			
		}
		
	}
}
