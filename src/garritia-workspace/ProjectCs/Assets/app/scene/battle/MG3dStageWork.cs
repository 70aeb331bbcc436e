/*
 * Drives the battle's 3D floor. Start builds per-side lists of MGObject_3dFieldPanel scripts from
 * the serialized field objects and gives each one the cloned materials and the floor models named
 * by the static loadFloorModel call, so that call must come first. Callers then read and change
 * ride flags, rider IDs, items, damage, move-range colors and positions by panel index plus a side
 * flag. Each frame Update turns the touch into a raycast to track drag start, drag end and tap. It
 * also returns the floor animator to idle after a one-shot motion, pulses two glow materials and
 * copies the inspector's bloom and color values into the filter's static tables.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;
using UI.CommandMenu;
using System;

/// <summary>
/// 3Dステージ制御
/// </summary>
public class MG3dStageWork : MonoBehaviour
{
    /// <summary>
    /// Maps each field motion to the animator state name that setMotion plays; a motion missing
    /// here makes the dictionary indexer in setMotion throw KeyNotFoundException. Start adds 0 to 2
    /// to START_IN, so it relies on START_IN, START_IN_2 and START_IN_3 being consecutive enum
    /// values.
    /// </summary>
    private static Dictionary<MGDef.FIELD_MOTION, string> motionDataTable = new Dictionary<MGDef.FIELD_MOTION, string>()
    {
        { MGDef.FIELD_MOTION.START_IN,          "an_FloorRoot_Start_In"                     },
        { MGDef.FIELD_MOTION.START_IN_2,        "an_FloorRoot_Start_In_02"                  },
        { MGDef.FIELD_MOTION.START_IN_3,        "an_FloorRoot_Start_In_03"                  },
        { MGDef.FIELD_MOTION.DAMAGE_S,          "an_FloorRoot_Player_Damage_S"              },
        { MGDef.FIELD_MOTION.DAMAGE,            "an_FloorRoot_Player_Damage"                },
        { MGDef.FIELD_MOTION.DAMAGE_L,          "an_FloorRoot_Player_Damage_L"              },
        { MGDef.FIELD_MOTION.PLAYER_WIN,        "an_FloorRoot_Player_Win"                   },
        { MGDef.FIELD_MOTION.PLAYER_LOSE,       "an_FloorRoot_Player_Lose"                  },
        { MGDef.FIELD_MOTION.ENEMY_SELECT_IN,   "an_FloorRoot_Enemy_FieldSelect_In"         },
        { MGDef.FIELD_MOTION.ENEMY_SELECT_OUT,  "an_FloorRoot_Enemy_FieldSelect_Out"        },
        { MGDef.FIELD_MOTION.IDLE,              "an_FloorRoot_Idle"                         },
		{ MGDef.FIELD_MOTION.HERO_DEAD,         "an_FloorRoot_HeroDead"                     },
    };

    /// <summary>
    /// These values index both originalMaterialList and materialList, so the serialized material
    /// order must follow this enum; Update reads GLOW_ADD (4) and MAGIC_GLOW (6), so at least seven
    /// materials are needed.
    /// </summary>
    public enum MATERIAL
    {
        COMMON_ALP = 0,
        MOVABLE,
        MAIN,
        BROKEN,
        GLOW_ADD,
        MAGIC_NORMAL,
        MAGIC_GLOW,
    }

    /// <summary>
    /// Becomes true only at the end of Start, after the panel lists exist and the start motion is
    /// playing.
    /// </summary>
    public bool IsInit
    {
        get
        {
            return isInit;
        }
    }

	[SerializeField] private Animator animator;

    /// <summary>
    /// Source materials. Awake clones each one into materialList for runtime changes, and Update
    /// takes the base alpha from here every frame, so the glow pulse never builds on the previous
    /// frame's value.
    /// </summary>
    [SerializeField] private List<Material> originalMaterialList = new List<Material>();
    [SerializeField] public Color magicGlowStartColor;

    public Camera World3dCamera;
    /// <summary>
    /// Each entry must carry an MGObject_3dFieldPanel, and its position in the list becomes that
    /// panel's PanelIndex; updateMovableFiledPanel treats the first nine as a 3x3 grid.
    /// </summary>
    [SerializeField] private List<GameObject> playerFieldObjList;
    [SerializeField] private List<GameObject> enemyFieldObjList;
    /// <summary>
    /// updateTouchInput compares a raycast hit with this collider object to set
    /// touchFieldIsPlayerArea when the touch lands off the panels.
    /// </summary>
    [SerializeField] private GameObject playerAreaPhisics;

    // プレイヤー側フィールドスクリプト
    private List<MGObject_3dFieldPanel> playerFieldScriptList;
    // 敵側フィールドスクリプト
    private List<MGObject_3dFieldPanel> enemyFieldScriptList;

    /// <summary>
    /// Holds the player panels followed by the enemy panels, for calls that treat both sides alike.
    /// </summary>
    private List <MGObject_3dFieldPanel> allFieldScriptList;

    private bool isInit;

    // ------------------------以下はカメラエフェクトコントローラ用------------------

	// ポップスラットアニメパラメータ
	[SerializeField][Range(0.0f, 20.0f)]
	private float bloomPowAnim = 1;
	/// <summary>
	/// The *Anim values are written every frame into slot 0 of the MGCamera_3d_Filter static tables
	/// and the *Amb values into slot 1, so inspector edits take effect while the game runs.
	/// </summary>
	[SerializeField][Range(0.0f, 1.0f)]
	private float bloomThresholdAnim = 1;
	[SerializeField][Range(2.0f, 10.0f)]
	private float bloomRadiusAnim = 8;
	[SerializeField][Range(2.0f, 10.0f)]
	private float bloomTexDivisionAnim = 4;

	[SerializeField][Range(0.0f, 2.0f)]
	private float correctSaturationAnim = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctBrightnessAnim = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctContrastAnim = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleRAnim = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleGAnim = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleBAnim = 1;

	// 通常時パラメータ
	[SerializeField][Range(0.0f, 20.0f)][Header("----------ここまではGUIで設定するデータ------------")]
	private float bloomPowAmb = 1;
	[SerializeField][Range(0.0f, 1.0f)]
	private float bloomThresholdAmb = 1;
	[SerializeField][Range(2.0f, 10.0f)]
	private float bloomRadiusAmb;
	[SerializeField][Range(2.0f, 10.0f)]
	private float bloomTexDivisionAmb;

	[SerializeField][Range(0.0f, 2.0f)]
	private float correctSaturationAmb = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctBrightnessAmb = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctContrastAmb = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleRAmb = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleGAmb = 1;
	[SerializeField][Range(0.0f, 2.0f)]
	private float correctColorScaleBAmb = 1;

    // ===================================================
    // 各種フィールドパネル系
    // ===================================================
    // 触っているフィールドパネルのインデックス
    public int touchFieldIndex = -1;
    // タッチ(ドラッグ）中のフィールドパネルのインデックス
    public int dragStartFieldIndex = -1;
    /// <summary>
    /// Index of the panel under the touch in the latest touching frame. It is -1 when the ray hits
    /// a non-panel collider or misses, so a release off the panels never counts as a tap.
    /// </summary>
    public int dragEndFieldIndex = -1;

    /// <summary>
    /// Indices restart at 0 on each side, so each start or end index needs this side flag to
    /// identify a panel.
    /// </summary>
    public bool dragStartFieldIsEnemy;
    public bool dragEndFieldIsEnemy;

    /// <summary>
    /// Last world point hit by the touch ray; it is not cleared on a miss or on release.
    /// </summary>
    public Vector3 touchWorldPos = new Vector3(0f,0f,0f);

    // プレイヤーエリアをタッチしたかどうか;
    public bool touchFieldIsPlayerArea;

    /// <summary>
    /// Last motion passed to setMotion; Update switches to IDLE once a non-idle motion has
    /// finished.
    /// </summary>
    [SerializeField]
    private MGDef.FIELD_MOTION _currentMotion;

    /// <summary>
    /// Set only when a touch hits a panel, and not cleared while the touch moves off the panels; it
    /// is cleared on release.
    /// </summary>
    [SerializeField]
    private bool isDragNow;

    /// <summary>
    /// True for exactly one frame after a drag is released. On the next untouched frame
    /// updateTouchInput clears it and sets all indices back to -1, so drag results are readable for
    /// that one frame only.
    /// </summary>
    [SerializeField]
    public bool isDragEndNow;

    /// <summary>
    /// Captured in Awake before any tween; set3dCameraMotion uses it as the base and
    /// reset3dCameraMotion returns to it.
    /// </summary>
    private float cameraOriginFOV;
    private Vector3 cameraOriginPos = new Vector3();

    [SerializeField]
    private List<Material> materialList = new List<Material>();
    /// <summary>
    /// Filled in Start from mdlPrefabNameList, in the same order; a failed lookup still adds a null
    /// entry here.
    /// </summary>
    private List<GameObject> prefabFloorMdlList = new List<GameObject>();

    /// <summary>
    /// Static, so it is shared by every instance, and loadFloorModel overwrites it.
    /// </summary>
    [SerializeField] private static string prefabBaseName = "MDLFLOOR001";
    /// <summary>
    /// Null until loadFloorModel runs; Start walks it through getPrefabModelList, so calling Start
    /// first throws NullReferenceException.
    /// </summary>
    private static string[] mdlPrefabNameList = null;

	/// <summary>
	/// Awake runs before Start, so the camera origin is saved and materialList is filled before
	/// Start hands the materials to the panels.
	/// </summary>
	private void Awake()
	{
		cameraOriginPos = World3dCamera.transform.position;
        cameraOriginFOV = World3dCamera.fieldOfView;

		// マテリアルのインスタンスを作成
		foreach (Material mat in originalMaterialList)
		{
			materialList.Add(new Material(mat));
		}

		// Starts the animator on the idle state until Start picks an entry motion.
		setMotion(MGDef.FIELD_MOTION.IDLE);

		// ポストフィルタテスト用 -------------
		if ( !AccountManager.PostFilterEnable ) {
			MGCamera_3d_Filter cam = World3dCamera.gameObject.GetComponent< MGCamera_3d_Filter >();
			// Destroy only takes effect at the end of the frame, so the filter is disabled now and
			// cam remains readable to copy matRenderBG onto the plain MGCamera_3d that replaces
			// it.
			cam.enabled = false;
			Destroy( World3dCamera.gameObject.GetComponent< MGCamera_3d_Filter >() );
			MGCamera_3d camera3d = World3dCamera.gameObject.AddComponent< MGCamera_3d >();
			camera3d.matRenderBG = cam.matRenderBG;
		}
	}

    private void Start()
    {
        // 3D用リソースモデル取得
        getPrefabModelList();

        playerFieldScriptList = new List<MGObject_3dFieldPanel>();
        enemyFieldScriptList = new List<MGObject_3dFieldPanel>();
        allFieldScriptList = new List<MGObject_3dFieldPanel>();

        int index = 0;
        foreach (GameObject obj in playerFieldObjList)
        {
            MGObject_3dFieldPanel panelScr = obj.GetComponent<MGObject_3dFieldPanel>();
            playerFieldScriptList.Add(panelScr);
            allFieldScriptList.Add(panelScr);

            // Each panel receives every loaded floor model in list order: the _1 resource first,
            // then _2.
            foreach (GameObject gm in prefabFloorMdlList) {
                panelScr.setFloorMdl( gm );
            }
            panelScr.setMaterialList(materialList);
            // The index counts up from 0 within this side only and matches the object's position
            // in playerFieldObjList.
            panelScr.PanelIndex = index;
            panelScr.gameObject.SetActive(true);
            index++;
        }
       
        index = 0;
        foreach (GameObject obj in enemyFieldObjList)
        {
            MGObject_3dFieldPanel panelScr = obj.GetComponent<MGObject_3dFieldPanel>();
            enemyFieldScriptList.Add(panelScr);
            allFieldScriptList.Add(panelScr);

            foreach (GameObject gm in prefabFloorMdlList) {
                panelScr.setFloorMdl( gm );
            }
            panelScr.setMaterialList(materialList);
            panelScr.PanelIndex = index;
            panelScr.gameObject.SetActive(true);
            index++;
        }

        // Every MGCamera_3d component on the 3D camera gets the background camera's render texture
        // as its backgroundImageTex.
        MGCamera_3d[] cameraList = World3dCamera.gameObject.GetComponents<MGCamera_3d>();
        RenderTexture backImg = MGManager.StageInfo.cameraBg.GetComponent<Camera>().targetTexture;

        for (int i = 0; i < cameraList.Length; i++) {
            cameraList[i]. backgroundImageTex = MGManager.StageInfo.cameraBg.GetComponent< Camera>().targetTexture;
        }
        // The integer overload of Random.Range excludes the maximum, so this adds 0, 1 or 2 and
        // plays one of the three start motions.
        setMotion(MGDef.FIELD_MOTION.START_IN + UnityEngine.Random.Range(0, 3));

        // Each area ambient channel is divided by 256: a value of 128 gives 0.5 and 255 gives
        // about 0.996.
        RenderSettings.ambientLight = new Color(
            (float)MGManager.BattleData.BattleInfo.areaInfo.AMBIENT_R / 256,
            (float)MGManager.BattleData.BattleInfo.areaInfo.AMBIENT_G / 256,
            (float)MGManager.BattleData.BattleInfo.areaInfo.AMBIENT_B / 256
            );

        // Set last, so Update does nothing until every list and binding above is ready.
        isInit = true;
        return;
    }

    private void Update()
    {
        if (isInit == false) return;

        this.updateTouchInput();

        // setMotion turns the animator back on, so it must be disabled after that call; this
        // leaves the floor frozen on the idle state until the next setMotion.
        if (this._currentMotion != MGDef.FIELD_MOTION.IDLE)
        {
            if (this.isEndMotion() == true)
            {
                this.setMotion(MGDef.FIELD_MOTION.IDLE);
				animator.enabled = false;
            }
        }

        // Perlin noise is roughly 0 to 1; squared, scaled by 0.4 and offset by 1.1 it becomes an
        // alpha multiplier near 1.1 to 1.5. For example, noise 0.5 gives 0.25 * 0.4 + 1.1 = 1.2.
        float glow = Mathf.PerlinNoise(Time.time * 2f, 1) ;

		glow = Mathf.Pow( glow , 2 ) * 0.4f;
        glow += 1.1f;
        // Multiplies the original material's alpha, not the instance's current alpha, so the
        // effect stays within its range.
        materialList[(int)MATERIAL.GLOW_ADD].color = new Color(originalMaterialList[(int)MATERIAL.GLOW_ADD].color.r, originalMaterialList[(int)MATERIAL.GLOW_ADD].color.g, originalMaterialList[(int)MATERIAL.GLOW_ADD].color.b, originalMaterialList[(int)MATERIAL.GLOW_ADD].color.a * glow);

		// Samples a different noise row (y = 100) at half the speed, giving a multiplier from 0.6
		// to 1.0; for example, noise 0.5 gives 0.2 + 0.6 = 0.8.
		glow = Mathf.PerlinNoise(Time.time * 1f, 100 ) * 0.4f ;
		glow += 0.6f;
        materialList[(int)MATERIAL.MAGIC_GLOW].color = new Color(originalMaterialList[(int)MATERIAL.MAGIC_GLOW].color.r, originalMaterialList[(int)MATERIAL.MAGIC_GLOW].color.g, originalMaterialList[(int)MATERIAL.MAGIC_GLOW].color.b, originalMaterialList[(int)MATERIAL.MAGIC_GLOW].color.a * glow);


		// ポストフィルタテスト中 ---------------
		MGCamera_3d_Filter.bloomPowTbl[ 0 ] = bloomPowAnim ;
		// These tables are static, so every MGCamera_3d_Filter reads the same values; they are
		// written every frame even when Awake removed the filter.
		MGCamera_3d_Filter.bloomThresholdTbl[ 0 ] = bloomThresholdAnim ;
		MGCamera_3d_Filter.bloomRadiusTbl[ 0 ] = bloomRadiusAnim ;
		MGCamera_3d_Filter.bloomTexDivisionTbl[ 0 ] = bloomTexDivisionAnim ;

		MGCamera_3d_Filter.correctSaturationTbl[ 0 ] = correctSaturationAnim ;
		MGCamera_3d_Filter.correctBrightnessTbl[ 0 ] = correctBrightnessAnim ;
		MGCamera_3d_Filter.correctContrastTbl[ 0 ] = correctContrastAnim ;
		MGCamera_3d_Filter.correctColorScaleRTbl[ 0 ] = correctColorScaleRAnim ;
		MGCamera_3d_Filter.correctColorScaleGTbl[ 0 ] = correctColorScaleGAnim ;
		MGCamera_3d_Filter.correctColorScaleBTbl[ 0 ] = correctColorScaleBAnim ;

		MGCamera_3d_Filter.bloomPowTbl[ 1 ] = bloomPowAmb ;
		MGCamera_3d_Filter.bloomThresholdTbl[ 1 ] = bloomThresholdAmb ;
		MGCamera_3d_Filter.bloomRadiusTbl[ 1 ] = bloomRadiusAmb ;
		MGCamera_3d_Filter.bloomTexDivisionTbl[ 1 ] = bloomTexDivisionAmb ;

		MGCamera_3d_Filter.correctSaturationTbl[ 1 ] = correctSaturationAmb ;
		MGCamera_3d_Filter.correctBrightnessTbl[ 1 ] = correctBrightnessAmb ;
		MGCamera_3d_Filter.correctContrastTbl[ 1 ] = correctContrastAmb ;
		MGCamera_3d_Filter.correctColorScaleRTbl[ 1 ] = correctColorScaleRAmb ;
		MGCamera_3d_Filter.correctColorScaleGTbl[ 1 ] = correctColorScaleGAmb ;
		MGCamera_3d_Filter.correctColorScaleBTbl[ 1 ] = correctColorScaleBAmb ;

    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Builds the two resource IDs "RES_ID_" + base + "_1_FIX" and "_2_FIX", stores the base name
    /// and queues a GameObject load for each on the given manager. Start later fetches these names
    /// through MGManager.PrefabManager, so this must run before any instance's Start.
    /// </summary>
    public static void loadFloorModel( MGPrefabManager prefabManager , string prefabBaseName ) {

        // リクエスト発行
        MG3dStageWork.mdlPrefabNameList = new string[] {
            "RES_ID_" + prefabBaseName + "_1_FIX" ,
            "RES_ID_" + prefabBaseName + "_2_FIX"
        };

        MG3dStageWork.prefabBaseName = prefabBaseName;

        foreach ( string res in MG3dStageWork.mdlPrefabNameList ) {
            prefabManager.setRequest<GameObject>( res );
            AppDebug.Log("ロードリクエスト：" + res);
        }

    }

    /// <summary>
    /// Returns the runtime instance color, so GLOW_ADD and MAGIC_GLOW include the current frame's
    /// alpha pulse.
    /// </summary>
    public Color getMaterialColor(MATERIAL matIndex)
    {
        return materialList[(int)matIndex].color;
    }

    /// <summary>
    /// The side list is null only before Start; then the call logs and returns the zero vector. An
    /// out-of-range panelId throws from the list indexer.
    /// </summary>
    public Vector3 GetFieldPos3D(int panelId, bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        if (sptList != null)
        {
            return sptList[panelId].GetFieldPos3D(); 
        }
        else
        {
            AppDebug.Log("【MG3dStageWork】GetFieldPos3D error");
        }

        return new Vector3(0f , 0f , 0f);
    }

	/// <summary>
	/// Returns the panel's ScreenPos for the chosen side, with the same null handling as
	/// GetFieldPos3D and the same log text.
	/// </summary>
	public Vector3 getFieldPosScreen( int panelId , bool isEnemy )
	{
		List<MGObject_3dFieldPanel> sptList;
		if (!isEnemy) sptList = this.playerFieldScriptList;
		else sptList = this.enemyFieldScriptList;

		if (sptList != null)
		{
			return sptList[panelId].ScreenPos ; 
		}
		else
		{
			AppDebug.Log("【MG3dStageWork】GetFieldPos3D error");
		}

		return new Vector3( 0f , 0f , 0f );
	}
	
	/// <summary>
	/// Returns null when called before Start has built the side lists.
	/// </summary>
	public Transform GetFieldTransform(int panelId, bool isEnemy)
	{
		List<MGObject_3dFieldPanel> sptList;
		if (!isEnemy) sptList = this.playerFieldScriptList;
		else sptList = this.enemyFieldScriptList;

        if (sptList != null)
		{
			return sptList[panelId].GetFieldTransform(); 
		}
		else
		{
			AppDebug.Log("【MG3dStageWork】GetFieldTransform error");
		}

		return null;
	}

    
    /// <summary>
    /// Resets the color of every panel on both sides without changing ride flags.
    /// </summary>
    public void InitPanelColor()
    {
        foreach(MGObject_3dFieldPanel script in allFieldScriptList)
        {
            script.InitPanelColor(false);
        }
    }

    /// <summary>
    /// Acts only while a drag is active or in its release frame. Indices 9 and up are ignored, so
    /// only player panels 0 to 8 are handled. Every one of those nine panels is recolored: panels
    /// reachable from panelIndex get MOVERANGE plus their grid distance, and all others get NORMAL.
    /// </summary>
    public void updateMovableFiledPanel(int panelIndex)
    {
        if (isDragNow || isDragEndNow)
        {
            if (9 <= panelIndex) {
                return;
            }

            List<int> movableList = MGManager.StageInfo.getMovableFieldIndexList(panelIndex , false);

            for (int i = 0; i < 9; i++)
            {
                if (movableList.Contains(i))
                {
                    // For example, from panel 1 to panel 5 the distance is |1-2| + |0-1| = 2.
                    this.playerFieldScriptList[i].TouchPanelDistance = this.getPanelDistance(panelIndex, i);
                    this.playerFieldScriptList[i].ChangePanelColor(MGDef.PANEL_COLOR.MOVERANGE);
                }
                else
                {
                    this.playerFieldScriptList[i].ChangePanelColor(MGDef.PANEL_COLOR.NORMAL);
                }
            }

        }
    }

    /// <summary>
    /// Sets IsRide to true for each listed panel, or to false when isDelete is set; a null list
    /// skips that side, and a repeated index just sets the same value again.
    /// </summary>
    public void updateFieldRideEvenOnceFlg(List<int> ridePlayerFieldIndexList = null, List<int> rideEnemyFieldIndexList = null, bool isDelete = false )
    {
        if (ridePlayerFieldIndexList != null)
        {
            foreach (int index in ridePlayerFieldIndexList)
            {
                playerFieldScriptList[index].IsRide = !isDelete;
            }
        }
        if (rideEnemyFieldIndexList != null)
        {
            foreach (int index in rideEnemyFieldIndexList)
            {
                enemyFieldScriptList[index].IsRide = !isDelete;
            }
        }
    }

    /// <summary>
    /// Counts the listed player panels whose IsRide is still false; a repeated index is counted
    /// twice, and a null list gives 0.
    /// </summary>
    public int getPlayerRideCount(List<int> ridePlayerFieldIndexList = null)
    {
        int count = 0;
        if (ridePlayerFieldIndexList != null)
        {
            foreach (int index in ridePlayerFieldIndexList)
            {
                if (playerFieldScriptList[index].IsRide == false)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// ALL clears both sides, PLAYER only the player side and ENEMY only the enemy side; each
    /// cleared panel also gets its color reset.
    /// </summary>
    public void ClearPanelRideEvenOnceFlg( MGDef.TEAM team = MGDef.TEAM.ALL )
    {
        if (team != MGDef.TEAM.ENEMY)
        {
            foreach (MGObject_3dFieldPanel panel in playerFieldScriptList)
            {
                panel.IsRide = false;
                panel.InitPanelColor(false);
            }
        }
        if (team != MGDef.TEAM.PLAYER)
        {
            foreach (MGObject_3dFieldPanel panel in enemyFieldScriptList)
            {
                panel.IsRide = false;
                panel.InitPanelColor(false);
            }
        }
    }


    /// <summary>
    /// Collects the panel indices on one side whose IsRide equals isRaid and which have no rider
    /// (RideCharID of 0 or below, such as the -1 set by ClearFieldRideCharaID).
    /// </summary>
    public List<int> getRaidPanelList(bool isRaid, bool isEnemy)
    {

        List<int> retList = new List<int>();

        List<MGObject_3dFieldPanel> list = this.playerFieldScriptList;
        if(isEnemy) {
            list = this.enemyFieldScriptList;
        }

        foreach(MGObject_3dFieldPanel script in list) {
            if(script.IsRide == isRaid && script.RideCharID <= 0) {
                retList.Add(script.PanelIndex);
            }
        }

        return retList;
    }


    /// <summary>
    /// Same side selection and null handling as GetFieldTransform, returning false before Start.
    /// </summary>
    public bool isRidePanel(int panelId, bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        if (sptList != null)
        {
            return sptList[panelId].IsRide;
        }
        else
        {
            AppDebug.Log("【MG3dStageWork】GetFieldTransform error");
        }

        return false;
    }

    /// <summary>
    /// Returns the panel's item EFFECT_TYPE cast to ITEM_TYPE when the panel has an ItemScr, and
    /// NONE when it has none or the lists are not built.
    /// </summary>
    public MGDef.ITEM_TYPE getItemEffectType(int panelId, bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        if (sptList != null)
        {
            if ( sptList[ panelId ].ItemScr ) {
                return (MGDef.ITEM_TYPE)sptList[ panelId ].ItemScr.item.EFFECT_TYPE;
            }
            return MGDef.ITEM_TYPE.NONE;
        }
        else
        {
            AppDebug.Log("【MG3dStageWork】GetFieldTransform error");
        }

        return MGDef.ITEM_TYPE.NONE;
    }
    /// <summary>
    /// -1 marks a panel as having no rider; getRaidPanelList treats any value of 0 or below as
    /// empty.
    /// </summary>
    public void ClearFieldRideCharaID()
    {
        foreach (MGObject_3dFieldPanel panel in this.allFieldScriptList)
        {
            panel.RideCharID = -1;
        }
    }

    /// <summary>
    /// Keys are panel indices on each side and values are character IDs. Panels not named keep
    /// their old ID, so ClearFieldRideCharaID is what removes stale riders.
    /// </summary>
    public void setFieldRideCharaID(Dictionary<int, int> ridePlayerIdDic, Dictionary<int, int> rideEnemyIdDic)
    {
        foreach (KeyValuePair<int, int> dic in ridePlayerIdDic) {
            this.playerFieldScriptList[dic.Key].RideCharID = dic.Value;
        }
        foreach (KeyValuePair<int, int> dic in rideEnemyIdDic) {
            this.enemyFieldScriptList[dic.Key].RideCharID = dic.Value;
        }
    }

    /// <summary>
    /// A panel qualifies only when it holds no item object and BattleInfo does not report its
    /// RideCharID as alive on that side.
    /// </summary>
    public List<int> getEnableItemDropFieldPanelList(bool isEnemy)
    {
        List<int> retList = new List<int>();

        List<MGObject_3dFieldPanel> list;
        if (!isEnemy)  list = this.playerFieldScriptList;
        else list = this.enemyFieldScriptList;

        foreach (MGObject_3dFieldPanel panel in list)
        {
            if (panel.ItemObj != null)
            {
                continue;
            }
            if (MGManager.BattleInfo.isAlive(panel.RideCharID, isEnemy) == true )
            {
                continue;
            }

            retList.Add(panel.PanelIndex);
        }

        return retList;
    }


    /// <summary>
    /// Passes the drop info to the chosen side's panel, which stores it as its current item.
    /// </summary>
    public void DropItem(int fieldPanelIndex, bool isEnemy, API_battle_getBattleInfo.FIELD_DROP_INFO item)
    {
        if (!isEnemy) playerFieldScriptList[fieldPanelIndex].SetCurrentItem(item);
        else enemyFieldScriptList[fieldPanelIndex].SetCurrentItem(item);
    }

    public void deleteItem(int fieldPanelIndex, bool isEnemy)
    {
        if (!isEnemy)
        {
            playerFieldScriptList[fieldPanelIndex].deleteItem();
        }
        else
        {
            enemyFieldScriptList[fieldPanelIndex].deleteItem();
        }
    }

    public API_battle_getBattleInfo.FIELD_DROP_INFO getItem(int fieldPanelIndex, bool isEnemy)
    {
        if (!isEnemy)
        {
            return playerFieldScriptList[fieldPanelIndex].getItem();
        }
        else
        {
            return enemyFieldScriptList[fieldPanelIndex].getItem();
        }
    }




    /// <summary>
    /// Only the obstacle flag decides the result; ride state and items are not checked.
    /// </summary>
    public bool isMovableField(int checkPanelIndex, bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;
        if (sptList[checkPanelIndex].IsObstacle == true)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Counts the panels on one side whose IsRide flag is set.
    /// </summary>
    public int getLeastOnceFieldNum(bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        int ret = 0;
        foreach (MGObject_3dFieldPanel panel in sptList)
        {
            if (panel.IsRide == true)
            {
                ret++;
            } 
        }

        return ret;
    }


    /// <summary>
    /// PLAYER or ENEMY returns true only when every panel on that side has IsRide set, and an empty
    /// list returns true. Any other team value returns true if either side alone is fully ridden.
    /// </summary>
    public bool GetAllRideFlg(MGDef.TEAM team = MGDef.TEAM.ALL)
    {
        if (team == MGDef.TEAM.PLAYER)
        {
            foreach (MGObject_3dFieldPanel panel in playerFieldScriptList)
            {
                if (panel.IsRide == false)
                {
                    return false;
                }
            }
            return true;
        }else if (team == MGDef.TEAM.ENEMY)
        {
            foreach (MGObject_3dFieldPanel panel in enemyFieldScriptList)
            {
                if (panel.IsRide == false)
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            if (GetAllRideFlg(MGDef.TEAM.PLAYER) || GetAllRideFlg(MGDef.TEAM.ENEMY)) {
                return true;
            }
        }
        return false;
    }
	/// <summary>
	/// Resolves each queued floor model name through MGManager.PrefabManager and logs the ones it
	/// cannot find.
	/// </summary>
	private void getPrefabModelList() {
		foreach ( string name in MG3dStageWork.mdlPrefabNameList ) {
			GameObject gm = MGManager.PrefabManager.get< GameObject>( name ) ;
			if ( gm == null ) {
				AppDebug.Log("ステージモデルの取得に失敗：" + name);
			}
			prefabFloorMdlList.Add(gm);
		}
	}

    /// <summary>
    /// While touching, this raycasts from the touch point. A panel hit records the drag end,
    /// records the drag start on the first panel hit, and marks the drag as active. On release
    /// after a drag it flags the release frame and reports a tap in touchFieldIndex; one further
    /// untouched frame resets all drag state.
    /// </summary>
    private void updateTouchInput()
    {
        if (AppManager.IsTouchNow)
        {
            Ray ray = this.World3dCamera.ScreenPointToRay(AppManager.TouchScreenPos);
            RaycastHit hit = new RaycastHit();
            bool isRayhit = Physics.Raycast(ray, out hit);
            if (isRayhit == true)
            {
				MGObject_3dFieldPanel panelScr = null;
				// Panel scripts are looked up on the collider's parent, so a collider without a
				// parent is treated as a non-panel hit.
				if ( hit.collider.gameObject.transform.parent) {
					panelScr = hit.collider.gameObject.transform.parent.GetComponent<MGObject_3dFieldPanel>(); 
				}
			
                if (panelScr == null)
                {
                    this.dragEndFieldIndex = -1;
                    if (hit.collider.gameObject == this.playerAreaPhisics)
                    {
                        this.touchFieldIsPlayerArea = true;
                    }
                    else
                    {
                        this.touchFieldIsPlayerArea = false;
                    }
                }
                else
                {
                    // The start index is fixed on the first panel the touch reaches and kept until
                    // the reset after release.
                    if (dragStartFieldIndex < 0)
                    {
                        dragStartFieldIndex = panelScr.PanelIndex;
                        dragStartFieldIsEnemy = panelScr.IsEnemy;
                    }

                    if (!panelScr.IsEnemy) this.touchFieldIsPlayerArea = true;
                    else this.touchFieldIsPlayerArea = false;

                    dragEndFieldIndex = panelScr.PanelIndex;
                    dragEndFieldIsEnemy = panelScr.IsEnemy;

                    if (!panelScr.IsEnemy) this.touchFieldIsPlayerArea = true;

                    isDragNow = true;
                    isDragEndNow = false;
                }
                touchWorldPos = hit.point;
            }
            else
            {
                dragEndFieldIndex = -1;
            }
            // Cleared on every touching frame, so a tap shows up only in the release frame.
            touchFieldIndex = -1;
        }
        else {
            if (isDragNow)
            {
                isDragEndNow = true;
                // A tap needs the same index and the same side at start and end: starting on
                // player panel 4 and releasing on enemy panel 4 is not a tap.
                if(dragStartFieldIndex == dragEndFieldIndex && dragEndFieldIsEnemy == dragStartFieldIsEnemy) {
                    touchFieldIndex = dragStartFieldIndex;
                }

            }
            else
            {
                isDragEndNow = false;
                dragStartFieldIndex = -1;
                dragEndFieldIndex = -1;
                touchFieldIndex = -1;
            }
            isDragNow = false;
        }
    }


  
    /// <summary>
    /// Manhattan distance on a grid three panels wide, using index % 3 and index / 3 as the two
    /// axes; for example, panels 0 and 8 give |0-2| + |0-2| = 4.
    /// </summary>
    private int getPanelDistance(int panelIndex1, int panelIndex2)
    {
        int verticalDist = Mathf.Abs((panelIndex1 % 3) - (panelIndex2 % 3));
        int horizonDist = Mathf.Abs((panelIndex1 / 3) - (panelIndex2 / 3));

        return verticalDist + horizonDist;
    }

    /// <summary>
    /// Plays the state on layer 0 from normalized time 0, so the motion restarts even if it is
    /// already playing. Enabling the animator undoes the disable that Update applies when a motion
    /// ends.
    /// </summary>
    public void setMotion( MGDef.FIELD_MOTION motionIndex) {

        animator.Play( MG3dStageWork.motionDataTable[ motionIndex ] , 0 , 0f );
        
        this._currentMotion = motionIndex;

        animator.enabled = true;
    }

    /// <summary>
    /// A looping state never counts as ended; a one-shot state ends once its normalized time
    /// reaches 1.
    /// </summary>
    public bool isEndMotion()
    {
        AnimatorStateInfo stateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.loop == false && 1f <= stateInfo.normalizedTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passes the hit to the chosen side's panel, together with the isOverall flag.
    /// </summary>
    public void setDamage(int fieldIndex, bool isEnemy, bool isOverall = false)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        sptList[fieldIndex].setDamage(isOverall);    
    }

    public bool isDamageMax(int fieldIndex, bool isEnemy)
    {
        List<MGObject_3dFieldPanel> sptList;
        if (!isEnemy) sptList = this.playerFieldScriptList;
        else sptList = this.enemyFieldScriptList;

        return sptList[fieldIndex].isDamageMax();
    }

    public MGDef.FIELD_MOTION getCurrentMotion()
    {
        return this._currentMotion;
    }


    /// <summary>
    /// Tweens the camera over 0.3 s toward the chosen panel. The target x is half the panel's x, y
    /// stays at the original height and z is the panel z minus the original z: a panel at (4, 0,
    /// 10) with origin (0, 5, -8) gives (2, 5, 18).
    /// </summary>
    public void set3dCameraMotion(int fieldNo, bool isEnemy, float fieldOfView)
    {
        List<GameObject> objList;
        if (isEnemy) objList = this.enemyFieldObjList;
        else objList = this.playerFieldObjList;

        Vector3 pos = new Vector3(objList[fieldNo].transform.position.x /2, cameraOriginPos.y, objList[fieldNo].transform.position.z - cameraOriginPos.z);
        TweenPosition.Begin(World3dCamera.gameObject, 0.3f, pos);
        TweenFOV.Begin(World3dCamera.gameObject, 0.3f, fieldOfView);
    }

    public void set3dCameraMotion(GameObject gm, float fieldOfView)
    {
        // Same target formula and 0.3 s tweens as the panel overload, using an arbitrary object's
        // position.
        Vector3 pos = new Vector3(gm.transform.position.x / 2, cameraOriginPos.y, gm.transform.position.z - cameraOriginPos.z);
        TweenPosition.Begin(World3dCamera.gameObject, 0.3f, pos);
        TweenFOV.Begin(World3dCamera.gameObject, 0.3f, fieldOfView);
    }

    public void reset3dCameraMotion()
    {
        // Returns position and field of view to the values captured in Awake, over 0.2 s instead
        // of 0.3 s.
        TweenPosition.Begin(World3dCamera.gameObject, 0.2f, cameraOriginPos);
        TweenFOV.Begin(World3dCamera.gameObject, 0.2f, cameraOriginFOV);
    }

    //======================= 再生用関数 ===========================
    // サウンド
    void motionTrigger_Sound(string soundName)
    {
        // Prefixes the resource ID marker to the given name: "hit" becomes "RES_ID_hit".
        string resName = "RES_ID_" + soundName;

        MGManager.PlaySound(resName);
    }


}
