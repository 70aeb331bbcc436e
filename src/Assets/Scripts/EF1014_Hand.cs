/*
 * Flies one hand effect along a curving homing path toward targetPosition, then fades it and
 * destroys it. Start sets a randomly tilted launch direction and a per-hand factor. Each Update
 * turns dirVec part of the way toward a chase point that slides from 30% of the path to the
 * target, steps forward at a decaying speed, and after arrival fades the sprite, trail and
 * particles. The static helpers measure angles and rotate vectors about given or random
 * perpendicular axes.
 */
using UnityEngine;

public class EF1014_Hand : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer sprRenderer;

	[SerializeField]
	private TrailRenderer trailRenderer;

	[SerializeField]
	private ParticleSystem particleSys;

	public Vector3 targetPosition;
	public float minAngle;

	[SerializeField]
	private float hormingPow = 0.1f;

	[SerializeField]
	private float hormingPowAdd = 0.001f;

	[SerializeField]
	private float hormingPowMax = 0.5f;

	[SerializeField]
	private float speed = 0.2f;

	[SerializeField]
	private float speedMin = 0.01f;

	[SerializeField]
	private float speedScale = 0.95f;

	[SerializeField]
	private float speedFactor = 0.9f;

	public float maxAngle = 180.0f;

	private Vector3 startPosition;
	private Vector3 startPosToTargetPos;
	private Vector3 currentTargetPosition;
	private Vector3 meanderingVec = new Vector3( 0.0f, 0.0f, 0.0f );

	private float factor = 1.0f;

	private float targetDistance;
	/// <summary>
	/// Grows from 0.3 by elapsed seconds and is capped at 1, so the chase point reaches the real
	/// target after 0.7 seconds.
	/// </summary>
	private float targetDistanceRate = 0.3f;

	private Vector3 dirVec;
	private bool isLockOn;
	private bool isArrival;

	private float alpha = 1.0f;
	private float trailStartWidth;
	private float trailEndWidth;

	private float meanderingBase;

	// Use this for initialization
	void Start ()
	{
		startPosition = new Vector3( transform.position.x, transform.position.y, transform.position.z );

		startPosToTargetPos = targetPosition - startPosition;
		trailStartWidth = trailRenderer.startWidth;
		trailEndWidth = trailRenderer.endWidth;

		// Random per hand between speedFactor and 1. It scales both the turn angle and the step
		// length.
		factor = Random.Range( speedFactor, 1.0f );
		meanderingBase = Random.Range( 0, 10000 );

		Vector3 vec = targetPosition - transform.position;
		targetDistance = vec.magnitude;

		// The launch direction is the target direction turned by a random minAngle to maxAngle
		// degrees about a random perpendicular axis.
		dirVec = getRotationVec( vec, minAngle, maxAngle );

		vec.Normalize();
		vec = Quaternion.Euler( 0.0f, 90.0f, 0.0f ) * vec;

		if( hormingPowMax < hormingPow )
		{
			hormingPow = hormingPowMax;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		targetDistanceRate += Time.deltaTime;

		if( 1.0f < targetDistanceRate )
		{
			targetDistanceRate = 1.0f;
		}

		currentTargetPosition = startPosToTargetPos * targetDistanceRate + startPosition;

		Vector3 vec = currentTargetPosition - transform.position;
		float vecAngle = getVectorAngle( dirVec, vec );

		hormingPow += hormingPowAdd;

		if( hormingPowMax < hormingPow )
		{
			hormingPow = hormingPowMax;
		}

		if( vecAngle * Mathf.Rad2Deg <= 10.0f )
		{
			isLockOn = true;
		}

		// Only a fraction of the gap is turned each frame. For example, 40 degrees off with
		// hormingPow 0.1 and factor 0.95 gives a 3.8 degree turn, and with the defaults hormingPow
		// grows 0.001 per frame up to 0.5.
		vecAngle *= hormingPow;

		float addVecAngle = getVectorAngle( dirVec, vec );

		// Aligned or opposite vectors give no usable cross axis, so those cases take a random 3 to
		// 10 degree nudge instead.
		if( addVecAngle != 0.0f &&
			((int)(addVecAngle * Mathf.Rad2Deg)) != 180 )
		{
			Vector3 crossVec = getCrossVec( dirVec, vec );
			
			Vector3 addVec = getRotationVec( dirVec, crossVec, vecAngle * Mathf.Rad2Deg * factor );
			if( addVec.magnitude != 0.0f )
			{
				dirVec = addVec;
			}
		}
		else
		{
			dirVec = getRotationVec( dirVec, 3.0f, 10.0f );
		}

		if( true )
		{
			// With the defaults, speed decays 5% per frame from 0.2 and reaches the 0.01 floor on
			// the 59th frame.
			speed *= speedScale;

			if( speed < speedMin )
			{
				speed = speedMin;
			}
		}

		transform.position += dirVec * speed * factor;

		if( !isArrival )
		{
			if( 1.0f <= targetDistanceRate )
			{
				vec = targetPosition - transform.position;
				float oldDistance = targetDistance;
				targetDistance = vec.magnitude;

				// Checked only once the chase point is the real target. Arrival is declared when
				// the hand is within 0.1 or farther away than at the last check, and the first
				// check compares against the distance measured in Start.
				if( oldDistance < targetDistance ||
					targetDistance <= 0.1f )
				{
					isArrival = true;
					hormingPowAdd = 0.0f;
					hormingPow *= 0.5f;
				}
			}
		}
		else
		{
			float oldAlpha = alpha;
			// Fades over one second. Trail widths and trail time scale with alpha, and the
			// particles stop once, when alpha crosses 0.5.
			alpha -= Time.deltaTime;

			if( alpha <= 0.0f )
			{
				Destroy( this.gameObject );
			}
			else
			{
				sprRenderer.color = new Color( sprRenderer.color.r, sprRenderer.color.g, sprRenderer.color.b, alpha );

				trailRenderer.startWidth = trailStartWidth * alpha;
				trailRenderer.endWidth = trailEndWidth * alpha;
				trailRenderer.time = alpha;

				if( alpha < 0.5f && 0.5f <= oldAlpha )
				{
					particleSys.Stop();
				}
			}
		}

		transform.LookAt( new Vector3( transform.position.x + dirVec.x, transform.position.y + dirVec.y, transform.position.z + dirVec.z ) );
	}

	public static float getVectorAngle( Vector3 vec1, Vector3 vec2 )
	{
		vec1.Normalize();
		vec2.Normalize();

		float dotVec = Vector3.Dot( vec1, vec2 );

		// Rounding can push the dot product above 1, where Acos would return NaN.
		if( 1.0f <= dotVec )
		{
			return 0.0f;
		}

		return Mathf.Acos( dotVec );
	}

	public static Vector3 getRotationVec( Vector3 sourceVec, float minDegree, float maxDegree )
	{
		sourceVec.Normalize();

		float degree = Random.Range( minDegree, maxDegree );
		Vector3 cVec = getRandomCrossVec( sourceVec );

		return getRotationVec( sourceVec, cVec, degree );
	}

	public static Vector3 getRotationVec( Vector3 sourceVec, Vector3 crossVec, float degree )
	{
		Vector3 addVec = Quaternion.AngleAxis( degree, crossVec ) * sourceVec;
		addVec.Normalize();
		return addVec;
	}

	public static Vector3 getRandomCrossVec( Vector3 sourceVec )
	{
		Vector3 randomVec = getRandomVec();
		return getCrossVec( sourceVec, randomVec );
	}

	public static Vector3 getCrossVec( Vector3 vec1, Vector3 vec2 )
	{
		Vector3 crossVec = Vector3.Cross( vec1, vec2 );
		crossVec.Normalize();

		return crossVec;
	}

	public static Vector3 getRandomVec()
	{
		Vector3 vec = new Vector3( (float)Random.Range( -100, 100 ),
									(float)Random.Range( -100, 100 ),
									(float)Random.Range( -100, 100 ) );

		vec.Normalize();

		return vec;
	}
}
