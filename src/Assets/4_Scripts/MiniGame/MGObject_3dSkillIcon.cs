using UnityEngine;
using UnityEngine.UI;
using WeldaNex;

public class MGObject_3dSkillIcon : MonoBehaviour {
	public SpriteRenderer	sprIcon;			// スキルアイコン用
	public SpriteRenderer	sprTurn;			// スキルターン表記用

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// スキルのUIを更新する（ターン等）
	public void updateSkillIcon( int turn)
    {
        // Only single-digit turn sprites exist. For example, 12 shows "09" and -1 shows "00".
        if (9 < turn)
		{
			turn = 9;
		}
		
		if (turn < 0)
		{
			turn = 0;
		}
		
		Sprite turnSprite = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_"+ string.Format("{0:D2}", turn) );
		sprTurn.sprite = turnSprite;
	}
}
