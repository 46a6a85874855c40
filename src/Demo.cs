/*
 * Shows a toolbar of the effect prefabs' names and spawns the chosen prefab at this object's
 * position whenever the selection changes, starting with the first one on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Demo : MonoBehaviour
{

	public GameObject[] effects;

	private int selected = 0;

	private GameObject instance;

	private bool loopedEffect;



	void Start()
	{
		OnSwitch();
	}



	void OnGUI()
	{
		List<string> names = new List<string>();
		foreach (var item in effects)
		{
			names.Add(item.name);
		}

		int previousVal = this.selected;
		this.selected = GUILayout.Toolbar(selected, names.ToArray());

		if (selected != previousVal)
		{
			OnSwitch();
		}
	}



	void OnSwitch()
	{
		// Only a looped effect is destroyed on switching; one carrying ParticleAutoDestruction is
		// left in place.
		if (loopedEffect && instance != null) Destroy(instance);

		instance = Instantiate(effects[selected], transform.position, Quaternion.identity);
		if (instance.GetComponent<ParticleAutoDestruction>() != null)
			loopedEffect = false;
		else
			loopedEffect = true;
	}

}
