/*
 * After being enabled, checks every half second whether the particle system or any of its children
 * is still alive. Once none are, it deactivates or destroys the object, depending on
 * OnlyDeactivate.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class effTrash_CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	System.Collections.IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();

		while( ps != null )
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
				{
					GameObject.Destroy(this.gameObject);
				}
				break;
			}
		}
	}
}
