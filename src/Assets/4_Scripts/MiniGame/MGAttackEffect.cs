/*
 * Moves an attack effect from its owner's grid cell toward the target's cell with an NGUI position
 * tween, ending offset along z by range (positive for enemies). It returns the tween time so
 * callers can wait on it, and when the tween finishes every child particle system stops producing
 * new particles.
 */
using UnityEngine;


public class MGAttackEffect : MonoBehaviour{


	[SerializeField]
	int playerRotate;

	[SerializeField]
	int enemyRotate;

	[SerializeField]
	int range;


	/// <summary>
	/// エフェクトの速度調整
	/// </summary>
	public float EffectSetup( bool isEnemy ,MGChrParam enmPrm , MGChrParam owner )
	{
		int myIndex = owner.FieldNumber;
		int enmIndex = enmPrm.FieldNumber;

		Vector3 pos  = MGManager.StageInfo.GetFieldPos3D( enmPrm.FieldNumber , enmPrm.IsEnemy ) ;
		pos.y += 0.1f;
		transform.LookAt( pos );

		// Cells read as row index/3 and column index%3, with the target column mirrored: my 4 and
		// target 0 give zDiv 2 and xDiv -1, so the distance is √5 ≈ 2.24 and the duration about
		// 0.084 s.
		int zDiv = myIndex /3 + enmIndex /3 + 1;
		int xDiv = myIndex %3 - ( 2 - enmIndex %3 );
		float disExNum = Mathf.Sqrt( Mathf.Pow( xDiv, 2 ) + Mathf.Pow( zDiv , 2  ) );
		float spot = 0.0375f * disExNum;

        TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		// A defeated owner's effect takes four times longer and eases out instead of in.
		if( owner.HpNow <= 0 )
        {
            spot *= 4;
            tp.method = UITweener.Method.EaseOut;
        }
		else
        {
            tp.method = UITweener.Method.EaseIn;
        }
		TweenPosition.Begin( this.gameObject , spot , new Vector3( pos.x ,pos.y , pos.z + ( isEnemy? range : -range )));


        EventDelegate.Set( tp.onFinished, delegate() {

			ParticleSystem[] pps = this.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem pp in pps) {
                if( pp != null )
                {
                    pp.startLifetime = 0f;
                    pp.loop = false;
                }
			}
		});

        return spot;
	}


    private void Delete() {

    }
}
