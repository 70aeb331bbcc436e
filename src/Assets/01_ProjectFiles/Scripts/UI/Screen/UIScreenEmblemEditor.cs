using UnityEngine;
using WeldaNex;

// Screen「エンブレム編集」のスクリプト.
public class UIScreenEmblemEditor : SAUIScreenBase {
}
