// The game's own namespace of UI definitions, missing from the first commit: UIObject_MyPageRecentStateInfo opens it and takes nothing from it.
namespace UIDefine
{
}
