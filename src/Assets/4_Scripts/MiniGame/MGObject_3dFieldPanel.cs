/*
 * Drives one 3D battlefield panel: it instantiates the floor models given through setFloorMdl,
 * assigns materials from setMaterialList and UV offsets to their named sub-meshes, and switches to
 * the next model each time the panel is damaged. Each frame it tracks the panel's screen position
 * and fades two overlays through per-renderer property blocks: a pulsing move-range highlight and
 * a ride glow with its magic circle. InitPanelColor and ChangePanelColor set the wanted state,
 * which Update then animates. SetCurrentItem and deleteItem manage one item object parented to the
 * panel, which is also removed when the panel is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;

public class MGObject_3dFieldPanel : MonoBehaviour {

    public bool IsEnemy
    {
        get { return isEnemy; }
    }

	/// <summary>
	/// One instance per mdlList entry, created in Start; only the instance at modelIndex is active.
	/// </summary>
	private List<GameObject> mdlInstanceList = new List<GameObject>();
	private static int OBJECT_MESH_NUM = 8;								// オブジェクトのメッシュ出力数（隠しの都合で8）
		
	[SerializeField]
	private bool isEnemy;

	[SerializeField]
	private List<GameObject> meshGlowList = new List<GameObject>();		// パネルの発光メッシュ用

	[SerializeField]
	private List<GameObject> meshMovableList = new List<GameObject>();	// パネルの移動可能発光メッシュ用

	[SerializeField]
	private List<GameObject> meshDamageList = new List<GameObject>();	// オブジェクトダメージメッシュ用

	[SerializeField]
	private List<GameObject> meshMagicList = new List<GameObject>();	// パネルの魔法陣テクスチャ用

	[SerializeField]
	private List<GameObject> meshMagicGlowList = new List<GameObject>();// パネルの魔法陣発光用

	[SerializeField]
	private GameObject itemObj;
    public GameObject ItemObj
    {
        get { return itemObj; }
    }

	private MGObject_3dItem itemScr;
    public MGObject_3dItem ItemScr
    {
        get { return itemScr; }
    }
	
	/// <summary>
	/// Read in Start to pick this panel's magic-circle cells, so it must be set before Start; enemy
	/// panels use it mirrored as 8 - panelIndex.
	/// </summary>
	[SerializeField]
	private int panelIndex;
    public int PanelIndex
    {
        get { return panelIndex; }
        set{ panelIndex = value; }
    }

	/// <summary>
	/// Overwritten every Update from targetCamera; the serialized value only matters before the
	/// first frame.
	/// </summary>
	[SerializeField]
	private Vector3 screenPos = new Vector3(0.0f,0.0f,0.0f);
    public Vector3 ScreenPos
    {
        get { return screenPos; }
    }

	/// <summary>
	/// Needed by Update, which projects the panel position through it every frame.
	/// </summary>
	[SerializeField]
	[Header("----------ここまではGUIで設定するデータ------------")]
	public Camera targetCamera;
	/// <summary>
	/// Indexed by mesh role in Start (damage 0, movable 1, main 2, broken 3, glow 4, magic 5, magic
	/// glow 6), so it needs an entry at each index a found mesh uses.
	/// </summary>
	[SerializeField]
	private List<Material> materialList;

	/// <summary>
	/// Read by InitPanelColor: true turns the glow and magic-glow meshes on, false shows the plain
	/// magic circle.
	/// </summary>
	[SerializeField]
	private bool _isRide = false;
    public bool IsRide
    {
        get { return _isRide; }
        set{ _isRide = value; }
    }
	/// <summary>
	/// 遮蔽物用
	/// </summary>
	[SerializeField]
	bool isObstacle;
    public bool IsObstacle{
        get { return isObstacle; }
    }
	[SerializeField]
	int rideCharId = -1;
    public int RideCharID
    {
        get { return rideCharId; }
        set{ rideCharId = value; }
    }
	int touchPanelDistance;
    public int TouchPanelDistance
    {
        get { return touchPanelDistance; }
        set{ touchPanelDistance = value; }
    }

	[SerializeField]
	private List<GameObject> mdlList = new List<GameObject>();

	/// <summary>
	/// Move-range overlay state: the flag is the wanted state, DisplayNow whether the meshes are
	/// on, AlphaScale the 0 to 1 fade and DeltaTime the pulse clock.
	/// </summary>
	private bool movablePanelActiveFlag;
	private bool movablePanelDisplayNow;
	private float movablePanelAlphaScale;
	private float movablePanelDeltaTime;

	/// <summary>
	/// Same scheme for the ride glow overlay, without a pulse clock.
	/// </summary>
	private bool glowPanelActiveFlag;
	private bool glowPanelDisplayNow;
	private float glowPanelAlphaScale;

	/// <summary>
	/// Index of the shown model in mdlInstanceList; advanced by setDamage and capped at the last
	/// model.
	/// </summary>
	private int modelIndex;

    /// <summary>
    /// Property blocks set per-renderer colours without creating material instances; the update
    /// methods also create them on demand in case InitPanelColor reaches updateGlowPanel before
    /// Start.
    /// </summary>
    private MaterialPropertyBlock movableMatProp;
    private MaterialPropertyBlock glowMatProp;
    private MaterialPropertyBlock magicMatProp;

	// カメラに対してのメッシュUVを移動(X軸ははみ出ないように）
    public void Start()
	{
        movableMatProp = new MaterialPropertyBlock();
        glowMatProp = new MaterialPropertyBlock();
        magicMatProp = new MaterialPropertyBlock();

		modelIndex = 0;
		// Only models registered before Start are built; with none, no instances or sub-mesh lists
		// are filled.
		if (mdlList.Count != 0)
        {
			int mdlMax = mdlList.Count;
			
			for (int mdlIt = 0; mdlIt < mdlMax; ++mdlIt)
            {
				// Every instance starts hidden and sits at the panel's origin; only the first is
				// then shown.
				mdlInstanceList.Add( SACustomBehaviour.CreateWork(mdlList[mdlIt], transform, new Vector3( 0, 0, 0 )) );
				mdlInstanceList[mdlIt].SetActive( false );
			}
			mdlInstanceList[modelIndex].SetActive( true );

            mdlMax = mdlInstanceList.Count;
            for( int mdlIt = 0; mdlIt < mdlMax; ++mdlIt )
            {
                // Sub-meshes are found by role name plus suffix 1 to OBJECT_MESH_NUM; a missing
                // name is skipped, so a model may carry any subset.
                for( int numIt = 1; numIt <= OBJECT_MESH_NUM; ++numIt )
                {
                    Transform mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objGlow" + numIt );

                    if( mdlMesh )
                    {
                        meshGlowList.Add( mdlMesh.gameObject );
                        int materialIndex = 4;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];

                        // Enemy glow UVs shift 0.125 in U, one column in the eight-column layout
                        // that the magic-circle math below also assumes.
                        if( isEnemy )
                        {
                            MeshFilter meshFilter = mdlMesh.GetComponent<MeshFilter>();
                            // Reading MeshFilter.mesh gives this renderer its own mesh copy, so
                            // the edited UVs do not reach other panels that share the asset.
                            Vector2[] uv = meshFilter.mesh.uv;
                            int uvMax = uv.Length;
                            for( int uvIt = 0; uvIt < uvMax; ++uvIt )
                            {
                                uv[uvIt].x += 0.125f;

                            }
                            meshFilter.mesh.uv = uv;
                        }
                    }

                    mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objMovable" + numIt );

                    if( mdlMesh )
                    {
                        meshMovableList.Add( mdlMesh.gameObject );
                        int materialIndex = 1;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];
                    }

                    mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objDamage" + numIt );

                    if( mdlMesh )
                    {
                        meshDamageList.Add( mdlMesh.gameObject );
                        int materialIndex = 0;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];
                    }

                    mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objBroken" + numIt );

                    if( mdlMesh )
                    {
                        int materialIndex = 3;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];
                    }

					mdlMesh = mdlInstanceList[mdlIt].transform.FindChild ("objMain"+numIt);

					if (mdlMesh) {
						int materialIndex = 2;
						mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];

						MeshFilter meshFilter = mdlMesh.GetComponent<MeshFilter>();

						Vector2[] uv = meshFilter.mesh.uv;
						int uvMax = uv.Length;
						// A random UV offset per main mesh makes the floor texture differ between
						// panels.
						float offsetX = UnityEngine.Random.Range(0f,1f);
						float offsetY = UnityEngine.Random.Range(0f,1f);
						for (int uvIt = 0; uvIt < uvMax; ++uvIt) {
							uv[uvIt].x += offsetX;
							uv[uvIt].y += offsetY;
						}
						meshFilter.mesh.uv = uv;
					}

                    mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objMagic" + numIt );

                    if( mdlMesh )
                    {
                        meshMagicList.Add( mdlMesh.gameObject );
                        int materialIndex = 5;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];

                        MeshFilter meshFilter = mdlMesh.GetComponent<MeshFilter>();

                        Vector2[] uv = meshFilter.mesh.uv;
                        int uvMax = uv.Length;

                        // The cell number is split into eight columns per row: offsetX keeps the
                        // fractional column position and offsetY steps down one row per eight
                        // cells. Player panel 3 gives 21, so 2.625, a U shift of 0.625 and a V
                        // shift of -0.25; enemy panel 3 gives 8 - 3 + 18 = 23, so U 0.875 and V
                        // -0.25.
                        const int UV_OFFSET = 18;
                        int indexNo = isEnemy? 8 - panelIndex : panelIndex;
                        indexNo += UV_OFFSET;

                        float offsetX = (float)indexNo * 0.125f;
                        float offsetY = (float)(-(int)offsetX) * 0.125f;
                        offsetX = offsetX - (int)offsetX;
                        for( int uvIt = 0; uvIt < uvMax; ++uvIt )
                        {
                            uv[uvIt].x += offsetX;
                            uv[uvIt].y += offsetY;
                        }

                        meshFilter.mesh.uv = uv;
                    }

                    mdlMesh = mdlInstanceList[mdlIt].transform.FindChild( "objMagicGlow" + numIt );

                    if( mdlMesh )
                    {
                        meshMagicGlowList.Add( mdlMesh.gameObject );
                        int materialIndex = 6;
                        mdlMesh.gameObject.GetComponent<Renderer>().material = materialList[materialIndex];

                        MeshFilter meshFilter = mdlMesh.GetComponent<MeshFilter>();

                        Vector2[] uv = meshFilter.mesh.uv;
                        int uvMax = uv.Length;

                        // Same cell scheme, but player panels start at cell 0 and enemy panels at
                        // 9: player panel 3 gives U 0.375 and V 0, while enemy panel 3 gives 5 + 9
                        // = 14, so U 0.75 and V -0.125.
                        const int ENEMY_UV_OFFSET = 9;
                        int indexNo = isEnemy ? 8 - panelIndex : panelIndex;
                        indexNo += ( isEnemy ) ? ENEMY_UV_OFFSET : 0;

                        float offsetX = (float)indexNo * 0.125f;
                        float offsetY = (float)(-(int)offsetX) * 0.125f;
                        offsetX = offsetX - (int)offsetX;
                        for( int uvIt = 0; uvIt < uvMax; ++uvIt )
                        {
                            uv[uvIt].x += offsetX;
                            uv[uvIt].y += offsetY;
                        }

                        meshFilter.mesh.uv = uv;
                    }
                }
			}
		}
	}

    void Update()
	{
		screenPos = targetCamera.WorldToScreenPoint(transform.position);

		// Both overlays advance their fade every frame, so a state set by InitPanelColor shows
		// over the following frames.
		updateMovablePanel();
        updateGlowPanel();
	}

	// このコンポーネントが読み込まれているオブジェクトが消されるとき
	void OnDestroy()
	{
		// The item is a child of the panel, but it is destroyed here explicitly so the item
		// references are cleared as well.
		deleteItem();
	}

	public void setFloorMdl(GameObject mdl)
    {
		// Null models are ignored, and models added after Start are never instantiated.
		if (mdl == null)
        {
			return;
		}

        mdlList.Add( mdl );
	}

	/// <summary>
	/// パネル色を初期化
	/// </summary>
	public void InitPanelColor( bool movablePanelActiveFlag = false )
	{
		// The glow overlay follows the ride flag, and the magic-circle meshes swap at once, with
		// the plain circle shown only on an unridden panel.
		glowPanelActiveFlag = _isRide;

		{
			int cnt = meshMagicList.Count;
			for( int i=0; i<cnt; ++i )
			{
				meshMagicList[i].SetActive( !_isRide );
			}
		}

		{
			int cnt = meshMagicGlowList.Count;
			for( int i=0; i<cnt; ++i )
			{
				meshMagicGlowList[i].SetActive( _isRide );
			}
		}

		// The parameter shadows the field and defaults to false, so any call without true ends the
		// move-range highlight.
		this.movablePanelActiveFlag = movablePanelActiveFlag;

        // Runs one glow step at once, so the glow meshes and their appear sound switch on in this
        // call rather than on the next Update.
        updateGlowPanel();
	}

	/// <summary>
	/// パネル色を変更
	/// </summary>
	public void ChangePanelColor( MGDef.PANEL_COLOR color = MGDef.PANEL_COLOR.NORMAL )
    {
		// NORMAL and RIDE behave the same, because the ride look comes from IsRide, not from the
		// colour. MOVERANGE also starts the move-range highlight, and any other value changes
		// nothing.
		switch( color )
        {
			case MGDef.PANEL_COLOR.NORMAL:
				{
					InitPanelColor();
				}
				break;
			case MGDef.PANEL_COLOR.RIDE:
				{
					InitPanelColor();
				}
				break;
			case MGDef.PANEL_COLOR.MOVERANGE:
				{
					InitPanelColor( true );
				}
				break;
		}
	}

	public Vector3 GetFieldPos3D()
    {
        return transform.position;
	}
    public Transform GetFieldTransform()
    {
        return transform;
    }

	public void SetCurrentItem(API_battle_getBattleInfo.FIELD_DROP_INFO item){
		// Each call creates a new item object. The appearance effect and sound play at the panel's
		// spot at height 0.05, the item is placed there and parented to the panel, and its script
		// then gets the icon path, the 3D stage camera and the drop data.
		itemObj = SACustomBehaviour.CreateWork( MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_3DITEM"), null);
		{
			Vector3 pos = this.gameObject.transform.position;
			pos.y = 0.05f;

			MGManager.EffectManager.PlayEffect( pos, "RES_ID_EF4001", MGManager.Obj3dRoot, null, false );
			MGManager.PlaySound( "RES_ID_SE_BATTLE_ITEM_ADVENT" );

			itemObj.transform.position = pos;
			itemObj.transform.parent = this.gameObject.transform;
		}
		itemScr = itemObj.GetComponent<MGObject_3dItem>();
		
		itemScr.setItemImagePath( item.FILE_PATH );
		itemScr.targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
		itemScr.item = item;
	}
	
	public void deleteItem(){
		// Unity's overloaded truth test treats a destroyed item as absent, so a later call does
		// nothing.
		if( itemObj ){
            Destroy( itemObj );
			itemObj = null;
			itemScr = null;
		}
	}
	
	public API_battle_getBattleInfo.FIELD_DROP_INFO getItem(){
		// Returns null when no item is placed.
		if( itemScr == null ){
			return null;
		}
		return itemScr.item;
	}

	public void setDamage( bool isOverall = false )
    {
		// The old index is kept so its instance can be hidden after the switch.
		int modelIndexOld = modelIndex;
		++modelIndex;

		Vector3 pos = this.gameObject.transform.position;
		if (!isOverall) {
			MGManager.EffectManager.PlayEffect( pos, "RES_ID_EF9004", MGManager.Obj3dRoot, null, false );
		} else {
			MGManager.EffectManager.PlayEffect( pos, "RES_ID_EF9005", MGManager.Obj3dRoot, null, false );
		}

		// Past the last instance, the index is pinned to mdlList.Count - 1: with three models, a
		// hit at index 2 gives 3, which is pinned back to 2.
		if (mdlInstanceList.Count <= modelIndex) {
			modelIndex = mdlList.Count - 1;
		}

		// ダメージメッシュを表示
        {
            // Damage meshes of every instance are enabled, hidden ones included, so they are
            // already on when a later model is shown.
            int meshMax = meshDamageList.Count;
            for( int meshIt = 0; meshIt < meshMax; ++meshIt )
            {
                meshDamageList[meshIt].SetActive( true );
            }
        }

        // 表示モデルの切り替え
        mdlInstanceList[modelIndexOld].SetActive( false );
        // Hiding before showing matters when the index was pinned: old and new are then the same
        // instance, and it ends up active.
        mdlInstanceList[modelIndex].SetActive( true );
	}

	public bool isDamageMax()
    {
		// True once the last model is showing; with no models, Count - 1 is -1, so it is true at
		// once.
		if (mdlList.Count - 1 <= modelIndex)
        {
			return true;
		}
		return false;
	}

	public void setMaterialList(List<Material> matList)
    {
		// Kept by reference and read only in Start, so it must be set before Start.
		materialList = matList;
	}

	private void setMovablePanelActive( bool isActive )
    {
        int max = meshMovableList.Count;
        for( int it = 0; it < max; ++it )
        {
            meshMovableList[it].SetActive( isActive );
        }
	}

	private void setGlowPanelActive( bool isActive )
    {
        int max = meshGlowList.Count;
        for( int it = 0; it < max; ++it )
        {
            meshGlowList[it].SetActive( isActive );
        }
	}

	private void updateMovablePanel()
	{
		// While wanted, the meshes switch on once and the fade climbs. Otherwise, only if the
		// overlay is shown, the fade falls, and at zero the meshes turn off and the pulse clock
		// resets.
		if( movablePanelActiveFlag )
		{
			if( !movablePanelDisplayNow )
			{
				setMovablePanelActive( true );
			}

			movablePanelAlphaScale += Time.deltaTime * 10f;		// 1f/10fなので0.1秒でフェードイン完了
			if (1f < movablePanelAlphaScale)
				movablePanelAlphaScale = 1f;

			movablePanelDisplayNow = true;
		}
		else if( movablePanelDisplayNow )
		{
            movablePanelAlphaScale -= Time.deltaTime * 13f;		// 1f/13fなので約0.07秒でフェードアウト完了
            if (movablePanelAlphaScale <= 0f)
            {
                movablePanelDisplayNow = false;
                setMovablePanelActive( false );

                movablePanelDeltaTime = 0f;
            }
		}

        if( movablePanelDisplayNow )
        {
            // Mathf.Sinで0f～±1fの定期的な動きを作る。
            movablePanelDeltaTime += Time.deltaTime;
            float deltaScale = Mathf.Sin( movablePanelDeltaTime*10 );

            // The pulse swings between 0 and 0.25 with a period of about 0.63 s and is scaled by
            // the fade. At full fade with sin = 1 the alpha is 0.25, and after a reset the pulse
            // restarts at sin 0, which gives 0.125 times the fade.
            float alpha = (deltaScale * 0.125f + 0.125f) * movablePanelAlphaScale;

            // Created on demand if the block is still missing.
            if( movableMatProp == null )
            {
                movableMatProp = new MaterialPropertyBlock();
            }

            movableMatProp.Clear();
            movableMatProp.SetColor( "_Color", new Color(1f, 1f, 1f, alpha) );

            int movePanelCnt = meshMovableList.Count;
            for( int it = 0; it < movePanelCnt; ++it )
            {
                meshMovableList[it].GetComponent<Renderer>().SetPropertyBlock( movableMatProp );
            }
        }

	}
	
	private void updateGlowPanel()
	{
        if( glowMatProp == null )
        {
            glowMatProp = new MaterialPropertyBlock();
        }

		if( glowPanelActiveFlag )
		{
			// The appear sound plays only on the frame the meshes switch on, and the vanish sound
			// only when the fade reaches zero.
			if( !glowPanelDisplayNow )
			{
				setGlowPanelActive( true );
                MGManager.PlaySound( "RES_ID_SE_GUARDIAN_MAGICSQUARE_ADD" );
			}
			
			glowPanelAlphaScale += Time.deltaTime * 2f;		// 1f/2fなので0.5秒でフェードイン完了
			if (1f < glowPanelAlphaScale)
				glowPanelAlphaScale = 1f;
            
			glowPanelDisplayNow = true;
		}
		else if( glowPanelDisplayNow )
		{
			glowPanelAlphaScale -= Time.deltaTime * 2f;		// 1f/2fなので0.5秒でフェードアウト完了
			if (glowPanelAlphaScale <= 0f)
			{
				glowPanelDisplayNow = false;
				setGlowPanelActive( false );
                MGManager.PlaySound( "RES_ID_SE_GUARDIAN_MAGICSQUARE_VANISHING" );
			}
		}

		if( glowPanelDisplayNow )
		{
            // The glow colour is the stage's GLOW_ADD material colour with its alpha scaled by the
            // fade; for example, alpha 0.8 at half fade becomes 0.4.
            Color col = MGManager.StageInfo.Field3DWork.getMaterialColor( MG3dStageWork.MATERIAL.GLOW_ADD );
            glowMatProp.Clear();
            glowMatProp.SetColor( "_Color", new Color(col.r, col.g, col.b, col.a * glowPanelAlphaScale) );
			int glowPanelCnt = meshGlowList.Count;
			for (int it = 0; it < glowPanelCnt; ++it)
			{
				meshGlowList[it].GetComponent<Renderer>().SetPropertyBlock( glowMatProp );
			}

            // 魔法陣の発光は同期しなかったので色補正を行う
            if( glowPanelAlphaScale < 1f )
            {
                if( magicMatProp == null )
                {
                    magicMatProp = new MaterialPropertyBlock();
                }

                // While the fade is below 1, the magic glow blends linearly from
                // magicGlowStartColor to the MAGIC_GLOW colour by the fade, so at 0.5 each channel
                // sits midway.
                var startColor = MGManager.StageInfo.Field3DWork.magicGlowStartColor;
                var endColor = MGManager.StageInfo.Field3DWork.getMaterialColor( MG3dStageWork.MATERIAL.MAGIC_GLOW );
                var deltaColor = new Color(endColor.r - startColor.r, endColor.g - startColor.g, endColor.b - startColor.b, endColor.a - startColor.a);
                magicMatProp.Clear();
                magicMatProp.SetColor( "_Color", new Color(startColor.r + (deltaColor.r * glowPanelAlphaScale), startColor.g + (deltaColor.g * glowPanelAlphaScale), startColor.b + (deltaColor.b * glowPanelAlphaScale), startColor.a + (deltaColor.a * glowPanelAlphaScale)) );
                glowPanelCnt = meshMagicGlowList.Count;
                for( int it = 0; it < glowPanelCnt; ++it )
                {
                    meshMagicGlowList[it].GetComponent<Renderer>().SetPropertyBlock( magicMatProp );
                }
            }
            else
            {
                // At full fade the block is dropped once and the renderers return to their
                // material's own colour; the null check limits this to a single pass.
                if( magicMatProp != null )
                {
                    magicMatProp.Clear();
                    magicMatProp = null;
                    glowPanelCnt = meshMagicGlowList.Count;
                    for( int it = 0; it < glowPanelCnt; ++it )
                    {
                        meshMagicGlowList[it].GetComponent<Renderer>().SetPropertyBlock( null );
                    }
                }
            }
        }
	}
}
