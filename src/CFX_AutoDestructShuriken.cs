using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	//if true, the object only deactivates when the shuriken fades (if you want to reuse it)
	public bool OnlyDeactivate;

	/// <summary>
	/// Restarted on each enable, since deactivating the object stops its coroutines.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");		
	}

	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			// Polls every 0.5 s; IsAlive(true) also counts child systems.
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
				    gameObject.SetActive(false);
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}
}
