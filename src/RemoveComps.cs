/*
 * Strips an object down to its visuals at Start. It immediately destroys every other script, audio
 * source, light, particle system and collider on the object and its children.
 */
using UnityEngine;

public class RemoveComps : MonoBehaviour
{
	private bool hasRemovedItems;
	
	void Start ()
	{
		if (!hasRemovedItems) {
			hasRemovedItems = true;
			RemoveItems();
		}
	}

	private void RemoveItems()
	{
		// Called without arguments, GetComponentsInChildren skips inactive objects, so components
		// under inactive children stay.
		MonoBehaviour[] scripts = GetComponentsInChildren<MonoBehaviour>();
		for (int i=0; i<scripts.Length; i++) {
			// This component is kept; every other MonoBehaviour goes.
			if (scripts[i] != this) {
				DestroyImmediate (scripts[i]);
			}
		}
		
		AudioSource[] sources = GetComponentsInChildren<AudioSource>();
		for (int i=0; i<sources.Length; i++) {
			DestroyImmediate (sources[i]);
		}
		
		Light[] lights = GetComponentsInChildren<Light>();
		for (int i=0; i<lights.Length; i++) {
			DestroyImmediate (lights[i]);
		}
		
		ParticleSystem[] parts = GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<parts.Length; i++) {
			DestroyImmediate (parts[i]);
		}
		
		Collider[] colls = GetComponentsInChildren<Collider>();
		for (int i=0; i<colls.Length; i++) {
			DestroyImmediate (colls[i]);
		}
	}
}
