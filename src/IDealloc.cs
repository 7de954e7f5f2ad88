/*
 * Contract for objects that expose a single parameterless dealloc method.
 */
using UnityEngine;

public interface IDealloc {
	
	void dealloc();

}
