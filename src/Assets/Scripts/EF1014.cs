/*
 * On Start, spawns handNum copies of a hand effect at its own position and gives each the same
 * target position. It then destroys itself after four seconds.
 */
using UnityEngine;

public class EF1014 : MonoBehaviour
{
	[SerializeField]
	private GameObject handEffectObj;

	[SerializeField]
	public Vector3 targetPos = new Vector3( 0.0f, 0.0f, -10.0f );

	[SerializeField]
	private int handNum = 10;

	private float delTimer = 4.0f;
	private float createTime = 1.0f;

	// Use this for initialization
	void Start ()
	{
		createHandObject();
	}
	
	// Update is called once per frame
	void Update ()
	{
		delTimer -= Time.deltaTime;

		if( delTimer <= 0.0f )
		{
			Destroy( this.gameObject );
		}
	}

	private void createHandObject()
	{
		for( int i = 0; i < handNum; ++i )
		{
			GameObject handObj = Instantiate( handEffectObj ) as GameObject;
			if( handObj == null ){ continue; }
			// Parenting ties each hand's lifetime to this object, so any hand still flying when
			// delTimer runs out is destroyed with it.
			handObj.transform.parent = transform;
			handObj.transform.position = transform.position;

			EF1014_Hand handScript = handObj.GetComponent<EF1014_Hand>();
			if( handScript == null ){ continue; }

			handScript.targetPosition = targetPos;
		}
	}
}
