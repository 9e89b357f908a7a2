/*
 * Finds a method of TutorialElement by name, public or private, through reflection and invokes it
 * on this instance with the parameters array.
 */
using UnityEngine;
using System.Reflection;

public class TutorialElement : MonoBehaviour {
	
	private GameObject[] parameters;

	void InitializeMethod(string methodName)
	{
		System.Type type = typeof(TutorialElement);
		MethodInfo mi = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		
		mi.Invoke(this, parameters);
		
	}




	void Click()
	{
		
	}
	
	void Horizontal () {
		
	}
	
	void Vertical () {
		
	}
}
