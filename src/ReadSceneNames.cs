/*
 * ReadNames returns a new empty list on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ReadSceneNames
{
	public static List<string> ReadNames()
	{
		return new List<string>();
	}
	
}
