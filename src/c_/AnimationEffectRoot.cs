/*
 * Unity component that removes its object once its Animation stops playing and can spawn named
 * effects at a set anchor object. Start caches the effect manager only when MGManager.Instance
 * exists, so otherwise generateEffect does nothing.
 */
using UnityEngine;

public class AnimationEffectRoot : MonoBehaviour {

    [SerializeField]
    GameObject generatePosObj;

    Animation currentAnimation;
    Camera targetCamera;

    MGEffectManager mngEffect;

    void Start()
    {
        currentAnimation = GetComponent<Animation>();
        if (MGManager.Instance != null) {
            mngEffect = MGManager.EffectManager;
            targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
        }
    }

    void Update(){
    }

    void FixedUpdate()
    {
        if (currentAnimation != null){
            if (!currentAnimation.isPlaying){
                // An object without an Animation component is never destroyed by this check.
                Destroy(gameObject);
            }
        }

    }

    public void generateEffect(string effectName)
    {
        // An effectName of "Hit" becomes the resource id "RES_ID_Hit".
        string res_id = "RES_ID_" + effectName;
        if (mngEffect != null){
            mngEffect.PlayEffect(new Vector3(0f, 0f, 0f), res_id, generatePosObj);
        }
    }

}
