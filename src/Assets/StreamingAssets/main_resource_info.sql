-- The master database of resource IDs (main_resource_info): what SAResourceManager looks a RES_ID up in.
-- RESOURCE_PATH is the path under a Resources folder; no asset bundles here (BUNDLE_NAME empty).
-- PACK_TYPE: 0 none, 1 NGUI atlas, 2 Unity sprite atlas.
CREATE TABLE RES_ID_INFO_MST (RES_ID TEXT PRIMARY KEY, RESOURCE_NAME TEXT, RESOURCE_PATH TEXT, BUNDLE_NAME TEXT, IS_FORCE_BUNDLE TEXT, PACK_NAME TEXT, PACK_TYPE TEXT);
CREATE TABLE BUNDLE_INFO_MST (BUNDLE_NAME TEXT PRIMARY KEY, BUNDLE_ID TEXT, PARENT_BUNDLE TEXT, SUB_FOLDER TEXT, IS_PRELOAD TEXT, LOAD_MODE TEXT);
INSERT INTO RES_ID_INFO_MST VALUES
-- boot: atlases AppManager keeps cached
('RES_ID_COMMONUIATLAS', 'CommonUIAtlas', 'Release/Atlas/CommonUIAtlas', '', '0', '', '0'),
('RES_ID_TEXCOMMONUIATLAS', 'TexCommonUIAtlas', 'Release/Atlas/TexCommonUIAtlas', '', '0', '', '0'),
-- the title (AppManager's boot screen)
('RES_ID_UISCREENTITLE', 'UIScreenTitle', 'Release/110_Title/UIScreenTitle', '', '0', '', '0'),
('RES_ID_UIPAGETITLE_MAIN', 'UIPageTitle_Main', 'Release/110_Title/UIPageTitle_Main', '', '0', '', '0'),
('RES_ID_LWF_TITLE', 'lwf_Title', 'Release/110_Title/lwf_Title', '', '0', '', '0'),
('RES_ID_UIPAGETITLE_BUNDLEDOWNLOAD', 'UIPageTitle_BundleDownload', 'Release/110_Title/UIPageTitle_BundleDownload', '', '0', '', '0'),
('RES_ID_UIPAGETITLE_OPENINGMOVIE', 'UIPageTitle_OpeningMovie', 'Release/110_Title/UIPageTitle_OpeningMovie', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_SENDMIGRATIONCODE', 'UIPageCommon_SendMigrationCode', 'Release/110_Title/UIPageCommon_SendMigrationCode', '', '0', '', '0'),
-- registration (the title's start button without a user)
('RES_ID_UISCREENREGIST', 'UIScreenRegist', 'Release/120_Regist/UIScreenRegist', '', '0', '', '0'),
('RES_ID_UIPAGEREGIST_MAIN', 'UIPageRegist_Main', 'Release/120_Regist/UIPageRegist_Main', '', '0', '', '0'),
('RES_ID_UIPAGETITLE_REGIST', 'UIPageTitle_Regist', 'Release/120_Regist/UIPageTitle_Regist', '', '0', '', '0'),
('RES_ID_UIPAGETUTORIAL_OPENING', 'UIPageTutorial_Opening', 'Release/120_Regist/UIPageTutorial_Opening', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_BOOTTIPS', 'UIPageCommon_BootTips', 'Release/120_Regist/UIPageCommon_BootTips', '', '0', '', '0'),
('RES_ID_LWF_TUTORIAL', 'lwf_Tutorial', 'Release/120_Regist/lwf_Tutorial', '', '0', '', '0'),
-- the boot tips' guide (system/startSubResourceDownload's NAVI_FILE_PATH; art not to be had: a blank placeholder)
('RES_ID_I0001_TALK', 'I0001_TALK', 'Release/Chara/I0001_TALK', '', '0', '', '0'),
('RES_ID_UIMASKOBJECT_WIDGETPICKUPFRAME', 'UIMaskObject_WidgetPickupFrame', 'Release/130_Tutorial/UIMaskObject_WidgetPickupFrame', '', '0', '', '0'),
-- the first-time tips table AppTipsManager reads at boot (page object name -> talk ID; none)
('RES_ID_TALK_TIPS_FIRST_INFO', 'TALK_TIPS_FIRST_INFO', 'Release/Talk/TALK_TIPS_FIRST_INFO', '', '0', '', '0'),
-- dialogs boot and the title may open
('RES_ID_UIPAGECOMMON_OKDIALOG', 'UIPageCommon_OkDialog', 'Release/100_Common/UIPageCommon_OkDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_YESNODIALOG', 'UIPageCommon_YesNoDialog', 'Release/100_Common/UIPageCommon_YesNoDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_BUNDLEDOWNLOADDIALOG', 'UIPageCommon_BundleDownloadDialog', 'Release/100_Common/UIPageCommon_BundleDownloadDialog', '', '0', '', '0'),
('RES_ID_UIMASKDIALOG_OKDIALOG', 'UIMaskDialog_OKDialog', 'Release/100_Common/UIMaskDialog_OKDialog', '', '0', '', '0'),
('RES_ID_UIMASKDIALOG_YESNODIALOG', 'UIMaskDialog_YesNoDialog', 'Release/100_Common/UIMaskDialog_YesNoDialog', '', '0', '', '0'),
-- sounds of the title and registration
('RES_ID_SE_UI_BUTTON_START', 'SE_UI_BUTTON_START', 'Release/Sound/SE_UI_BUTTON_START', '', '0', '', '0'),
('RES_ID_SE_UI_BUTTON_MAIN', 'SE_UI_BUTTON_MAIN', 'Release/Sound/SE_UI_BUTTON_MAIN', '', '0', '', '0'),
('RES_ID_SE_UI_BUTTON_SELECTING', 'SE_UI_BUTTON_SELECTING', 'Release/Sound/SE_UI_BUTTON_SELECTING', '', '0', '', '0'),
('RES_ID_SE_UI_BUTTON_BACK_OR_CLOSE', 'SE_UI_BUTTON_BACK_OR_CLOSE', 'Release/Sound/SE_UI_BUTTON_BACK_OR_CLOSE', '', '0', '', '0'),
('RES_ID_SE_UI_WINDOW', 'SE_UI_WINDOW', 'Release/Sound/SE_UI_WINDOW', '', '0', '', '0'),
('RES_ID_SE_UI_TRANSITION', 'SE_UI_TRANSITION', 'Release/Sound/SE_UI_TRANSITION', '', '0', '', '0'),
('RES_ID_BGM_TITLE', 'BGM_TITLE', 'Release/Sound/BGM_TITLE', '', '0', '', '0'),
('RES_ID_BGM_MYSTERY', 'BGM_MYSTERY', 'Release/Sound/BGM_MYSTERY', '', '0', '', '0'),
-- the battle: its screen and page (MGManager), the floor and its models, units, texts, effects, the quest's start animation
('RES_ID_UISCREENMAINGAME', 'UIScreenMainGame', 'Release/200_MainGame/UIScreenMainGame', '', '0', '', '0'),
('RES_ID_UIPAGEMAINGAME', 'UIPageMainGame', 'Release/200_MainGame/UIPageMainGame', '', '0', '', '0'),
('RES_ID_MDLFLOOR001_1_FIX', 'MDLFLOOR001_1_FIX', 'Release/200_MainGame/MDLFLOOR001_1_FIX', '', '0', '', '0'),
('RES_ID_MDLFLOOR001_2_FIX', 'MDLFLOOR001_2_FIX', 'Release/200_MainGame/MDLFLOOR001_2_FIX', '', '0', '', '0'),
('RES_ID_MGOBJECT_FLOORROOT', 'MGObject_FloorRoot', 'Release/200_MainGame/MGObject_FloorRoot', '', '0', '', '0'),
('RES_ID_MGOBJECT_BACKGROUNDROOT', 'MGObject_BackgroundRoot', 'Release/200_MainGame/MGObject_BackgroundRoot', '', '0', '', '0'),
('RES_ID_MGOBJECT_3DUNIT', 'MGObject_3dUnit', 'Release/200_MainGame/MGObject_3dUnit', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_EXPSORTIE', 'UIPageCommon_ExpSortie', 'Release/200_MainGame/UIPageCommon_ExpSortie', '', '0', '', '0'),
('RES_ID_LWF_EXPSORTIE', 'LWF_EXPSORTIE', 'Release/200_MainGame/lwf_ExpSortie', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_EFFECTDISP', 'UIObjectMainGame_EffectDisp', 'Release/200_MainGame/MGObject_TextBase', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_RECOVERYDISP', 'UIObjectMainGame_RecoveryDisp', 'Release/200_MainGame/MGObject_RecoveryDisp', '', '0', '', '0'),
('RES_ID_MAINGAMEATLAS', 'MainGameAtlas', 'Release/200_MainGame/MainGameAtlas', '', '0', '', '0'),
-- sprites of the battle's atlas (PACK_TYPE 1): the units' speed icons (I<FILE_PATH>_SPDICON)
('RES_ID_I0001_SPDICON', 'I0001_SPDICON', '', '', '0', 'MAINGAMEATLAS', '1'),
('RES_ID_I0002_SPDICON', 'I0002_SPDICON', '', '', '0', 'MAINGAMEATLAS', '1'),
-- the battle's effects (art not to be had: one blank placeholder)
('RES_ID_EF0001', 'EF0001', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0997', 'EF0997', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0998', 'EF0998', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0999', 'EF0999', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0999_01', 'EF0999_01', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0999_02', 'EF0999_02', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF0999_03', 'EF0999_03', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1003', 'EF1003', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1005', 'EF1005', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1006', 'EF1006', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1012', 'EF1012', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1013', 'EF1013', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF1014', 'EF1014', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2001', 'EF2001', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2002', 'EF2002', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2003', 'EF2003', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2006', 'EF2006', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2007_L', 'EF2007_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2008_L', 'EF2008_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2011', 'EF2011', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2011_L', 'EF2011_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2013', 'EF2013', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2014', 'EF2014', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2015', 'EF2015', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2016', 'EF2016', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2018', 'EF2018', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2019', 'EF2019', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2020', 'EF2020', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2021', 'EF2021', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2022', 'EF2022', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2022_L', 'EF2022_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2023', 'EF2023', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF2024', 'EF2024', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3001', 'EF3001', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3001_L', 'EF3001_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3002_L', 'EF3002_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3003', 'EF3003', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3004', 'EF3004', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3004_L', 'EF3004_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3008', 'EF3008', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF3008_L', 'EF3008_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF4001', 'EF4001', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF5006', 'EF5006', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF5006_L', 'EF5006_L', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF6998_AFTER', 'EF6998_AFTER', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF6998_BEFORE', 'EF6998_BEFORE', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF6999_AFTER', 'EF6999_AFTER', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF6999_BEFORE', 'EF6999_BEFORE', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF9004', 'EF9004', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EF9005', 'EF9005', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EFFECT_MGSPCOLOR', 'EFFECT_MGSPCOLOR', 'Release/200_MainGame/Effect', '', '0', '', '0'),
-- the units' attack effects (EFATK_I<FILE_PATH>, "_BAD" on a resisting target)
('RES_ID_EFATK_I0001', 'EFATK_I0001', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EFATK_I0001_BAD', 'EFATK_I0001_BAD', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EFATK_I0002', 'EFATK_I0002', 'Release/200_MainGame/Effect', '', '0', '', '0'),
('RES_ID_EFATK_I0002_BAD', 'EFATK_I0002_BAD', 'Release/200_MainGame/Effect', '', '0', '', '0'),
-- the battle's sounds: music, cut-ins, buffs, the units' voices (SE_VOICE_I<FILE_PATH>_<n>, for the server stand-in's units)
('RES_ID_BGM_EXPEDITION_BATTLE', 'BGM_EXPEDITION_BATTLE', 'Release/Sound/BGM_BATTLE', '', '0', '', '0'),
('RES_ID_BGM_EXPEDITION_BOSSBATTLE', 'BGM_EXPEDITION_BOSSBATTLE', 'Release/Sound/BGM_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_01', 'SE_VOICE_I0001_01', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_02', 'SE_VOICE_I0001_02', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_03', 'SE_VOICE_I0001_03', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_04', 'SE_VOICE_I0001_04', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_05', 'SE_VOICE_I0001_05', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_06', 'SE_VOICE_I0001_06', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_07', 'SE_VOICE_I0001_07', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0001_08', 'SE_VOICE_I0001_08', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_01', 'SE_VOICE_I0002_01', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_02', 'SE_VOICE_I0002_02', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_03', 'SE_VOICE_I0002_03', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_04', 'SE_VOICE_I0002_04', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_05', 'SE_VOICE_I0002_05', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_06', 'SE_VOICE_I0002_06', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_07', 'SE_VOICE_I0002_07', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_VOICE_I0002_08', 'SE_VOICE_I0002_08', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_CUTIN_BATTLE_START', 'SE_BATTLE_CUTIN_BATTLE_START', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_ABILITYUP', 'SE_BATTLE_BUFF_ABILITYUP', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_0013', 'SE_0013', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_ABILITY_CHANGE', 'SE_BATTLE_ABILITY_CHANGE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_ABILITY_CHANGE_ATTACKOFNUMBER', 'SE_BATTLE_ABILITY_CHANGE_ATTACKOFNUMBER', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_ABILITY_FALLCOUNTER', 'SE_BATTLE_ABILITY_FALLCOUNTER', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_ABILITY_RESISTANCE', 'SE_BATTLE_ABILITY_RESISTANCE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_ABILITYDOWN', 'SE_BATTLE_BUFF_ABILITYDOWN', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_HEAL', 'SE_BATTLE_BUFF_HEAL', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_INVALID', 'SE_BATTLE_BUFF_INVALID', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_RESTRAINT', 'SE_BATTLE_BUFF_RESTRAINT', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_SHIELD', 'SE_BATTLE_BUFF_SHIELD', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_BUFF_SHIELD_DAMAGE', 'SE_BATTLE_BUFF_SHIELD_DAMAGE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_CUTIN_CAPTURE_SUCCESS_GET', 'SE_BATTLE_CUTIN_CAPTURE_SUCCESS_GET', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_CUTIN_SMURF_ATTACK', 'SE_BATTLE_CUTIN_SMURF_ATTACK', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_CUTIN_WAKING_LWF', 'SE_BATTLE_CUTIN_WAKING_LWF', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_ITEM_ADVENT', 'SE_BATTLE_ITEM_ADVENT', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_PIECE_MOVE', 'SE_BATTLE_PIECE_MOVE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_RARE_ADVENT', 'SE_BATTLE_RARE_ADVENT', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_BURN', 'SE_BATTLE_STATE_BURN', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_BURN_DAMAGE', 'SE_BATTLE_STATE_BURN_DAMAGE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_INABILITY_ATTACK', 'SE_BATTLE_STATE_INABILITY_ATTACK', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_POISON', 'SE_BATTLE_STATE_POISON', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_POISON_DAMAGE', 'SE_BATTLE_STATE_POISON_DAMAGE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_SLEEP', 'SE_BATTLE_STATE_SLEEP', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_STATE_STONE', 'SE_BATTLE_STATE_STONE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_CHARGE', 'SE_BATTLE_UI_ASSAULTGAUGE_CHARGE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX', 'SE_BATTLE_UI_ASSAULTGAUGE_MAX', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX_FLAME_LOOP', 'SE_BATTLE_UI_ASSAULTGAUGE_MAX_FLAME_LOOP', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_GUARDIAN_MAGICSQUARE_ADD', 'SE_GUARDIAN_MAGICSQUARE_ADD', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_GUARDIAN_MAGICSQUARE_COMPLETE', 'SE_GUARDIAN_MAGICSQUARE_COMPLETE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_GUARDIAN_MAGICSQUARE_VANISHING', 'SE_GUARDIAN_MAGICSQUARE_VANISHING', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_LWF_GUARDIAN', 'SE_LWF_GUARDIAN', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_UI_VALUEADD', 'SE_UI_VALUEADD', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0001_MOTION', 'SE_EFATK_I0001_MOTION', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0002_MOTION', 'SE_EFATK_I0002_MOTION', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0001_BAD', 'SE_EFATK_I0001_BAD', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0002_BAD', 'SE_EFATK_I0002_BAD', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0001', 'SE_EFATK_I0001', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EFATK_I0002', 'SE_EFATK_I0002', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_DAMAGEDISP', 'UIObjectMainGame_DamageDisp', 'Release/200_MainGame/MGObject_DamageDisp', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_WEAKDAMAGEDISP', 'UIObjectMainGame_WeakDamageDisp', 'Release/200_MainGame/MGObject_DamageDisp', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_RESISTDAMAGEDISP', 'UIObjectMainGame_ResistDamageDisp', 'Release/200_MainGame/MGObject_DamageDisp', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_LOSE', 'UIPageCommon_Lose', 'Release/200_MainGame/UIPageCommon_Lose', '', '0', '', '0'),
('RES_ID_LWF_LOSE', 'LWF_LOSE', 'Release/200_MainGame/lwf_Lose', '', '0', '', '0'),
('RES_ID_BGM_RESULT_WIN', 'BGM_RESULT_WIN', 'Release/Sound/BGM_BATTLE', '', '0', '', '0'),
('RES_ID_BGM_RESULT_LOSS', 'BGM_RESULT_LOSS', 'Release/Sound/BGM_BATTLE', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_EXPSORTIEFIN', 'UIPageCommon_ExpSortieFin', 'Release/200_MainGame/UIPageCommon_ExpSortieFin', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_OVERCOME', 'UIPageCommon_OverCome', 'Release/200_MainGame/UIPageCommon_OverCome', '', '0', '', '0'),
('RES_ID_LWF_EXPSORTIEFIN', 'LWF_EXPSORTIEFIN', 'Release/200_MainGame/lwf_ExpSortieFin', '', '0', '', '0'),
('RES_ID_LWF_OVERCOME', 'LWF_OVERCOME', 'Release/200_MainGame/lwf_OverCome', '', '0', '', '0'),
-- the debug screen (UIObjectTalk's end command RES_ID_UISCREENDEBUG) and its pages
('RES_ID_UISCREENDEBUG', 'UIScreenDebug', 'Release/990_Debug/UIScreenDebug', '', '0', '', '0'),
('RES_ID_UIPAGEDEBUG_TITLE', 'UIPageDebug_Title', 'Release/990_Debug/UIPageDebug_Title', '', '0', '', '0'),
('RES_ID_UIPAGEDEBUG_GUARDIANTEST', 'UIPageDebug_GuardianTest', 'Release/990_Debug/UIPageDebug_GuardianTest', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_GUARDIANCUTIN', 'UIPageCommon_GuardianCutin', 'Release/990_Debug/UIPageCommon_GuardianCutin', '', '0', '', '0'),
-- the guardian cut-in (the guardian test's list: the guardians' IDs)
('RES_ID_LWF_GUARDIANCUTIN', 'LWF_GUARDIANCUTIN', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201001', 'LWF_GUARDIANCUTIN_I50201001', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201002', 'LWF_GUARDIANCUTIN_I50201002', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201003', 'LWF_GUARDIANCUTIN_I50201003', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201004', 'LWF_GUARDIANCUTIN_I50201004', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201005', 'LWF_GUARDIANCUTIN_I50201005', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201006', 'LWF_GUARDIANCUTIN_I50201006', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201007', 'LWF_GUARDIANCUTIN_I50201007', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201008', 'LWF_GUARDIANCUTIN_I50201008', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201009', 'LWF_GUARDIANCUTIN_I50201009', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201010', 'LWF_GUARDIANCUTIN_I50201010', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50201012', 'LWF_GUARDIANCUTIN_I50201012', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0'),
('RES_ID_LWF_GUARDIANCUTIN_I50202001', 'LWF_GUARDIANCUTIN_I50202001', 'Release/990_Debug/lwf_GuardianCutin', '', '0', '', '0');
-- the resource project's bundles (PARENT_BUNDLE 2, ResourceBuildSettings' sub bundle "res"), fetched from the server at
-- registration: the preload ones before the opening, the rest while the name is entered (LOAD_MODE 2: download only)
INSERT INTO BUNDLE_INFO_MST VALUES
('common_ui', '1', '2', '', '1', '2'),
('common_sound', '2', '2', '', '1', '2'),
('chara_0001', '3', '2', '', '0', '2'),
('chara_0002', '4', '2', '', '0', '2');
-- my page (the registered user's start) and the global navigation over its screens
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENMYPAGE', 'UIScreenMypage', 'Release/300_MyPage/UIScreenMypage', '', '0', '', '0'),
('RES_ID_UIPAGEMYPAGE_MAIN', 'UIPageMypage_Main', 'Release/300_MyPage/UIPageMypage_Main', '', '0', '', '0'),
('RES_ID_UIOVERPAGEGNAVI_MAIN', 'UIOverPageGNavi_Main', 'Release/100_Common/UIOverPageGNavi_Main', '', '0', '', '0'),
('RES_ID_UIOBJECTMYPAGE_CREATECELL', 'UIObjectMypage_CreateCell', 'Release/300_MyPage/UIObjectMypage_CreateCell', '', '0', '', '0'),
('RES_ID_UIOBJECT_MYPAGEBANNERCELL', 'UIObject_MypageBannerCell', 'Release/300_MyPage/UIObject_MypageBannerCell', '', '0', '', '0'),
('RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT', 'UIObjectMypage_CellDisableObject', 'Release/300_MyPage/UIObjectMypage_CellDisableObject', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL', 'UICommonObject_CharacterThumbnail', 'Release/100_Common/UICommonObject_CharacterThumbnail', '', '0', '', '0'),
('RES_ID_COMMONUI_DECO_02', 'COMMONUI_DECO_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_DECO_03', 'COMMONUI_DECO_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_BANNER001_MYROOM', 'BANNER001_MYROOM', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_BANNER002_MYROOM', 'BANNER002_MYROOM', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_BANNER003_GNAVI', 'BANNER003_GNAVI', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0001_ICON', 'I0001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0002_ICON', 'I0002_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_FRAME_00', 'COMMONUI_THUMB_FRAME_00', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_FRAME_01', 'COMMONUI_THUMB_FRAME_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_FRAME_02', 'COMMONUI_THUMB_FRAME_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_BG_01', 'COMMONUI_THUMB_BG_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_BG_02', 'COMMONUI_THUMB_BG_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_BG_03', 'COMMONUI_THUMB_BG_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_BG_04', 'COMMONUI_THUMB_BG_04', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_ATTRIBUTE_01', 'COMMONUI_ICO_ATTRIBUTE_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_ATTRIBUTE_02', 'COMMONUI_ICO_ATTRIBUTE_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_ATTRIBUTE_03', 'COMMONUI_ICO_ATTRIBUTE_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_MASTERY_05_S', 'COMMONUI_ICO_MASTERY_05_S', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_UIPAGEMYPAGE_LOGINBONUSDIALOG', 'UIPageMypage_LoginBonusDialog', 'Release/300_MyPage/UIPageMypage_LoginBonusDialog', '', '0', '', '0'),
('RES_ID_LOGINBONUS_CHARA01', 'LOGINBONUS_CHARA01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0101_ICON', 'I0101_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0102_ICON', 'I0102_ICON', '', '', '0', 'COMMONUIATLAS', '1');
-- the screens that my page's cells and the global navigation go to (the plainest: the screen and the navigation over it)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENSHOP', 'UIScreenShop', 'Release/Screens/UIScreenShop', '', '0', '', '0'),
('RES_ID_UISCREENFREEBATTLE', 'UIScreenFreeBattle', 'Release/Screens/UIScreenFreeBattle', '', '0', '', '0'),
('RES_ID_UISCREENWATCHING', 'UIScreenWatching', 'Release/Screens/UIScreenWatching', '', '0', '', '0'),
('RES_ID_UISCREENSTAGEMAKER', 'UIScreenStageMaker', 'Release/Screens/UIScreenStageMaker', '', '0', '', '0'),
('RES_ID_UISCREENFORMATION', 'UIScreenFormation', 'Release/Screens/UIScreenFormation', '', '0', '', '0'),
('RES_ID_UISCREENEMBLEMEDITOR', 'UIScreenEmblemEditor', 'Release/Screens/UIScreenEmblemEditor', '', '0', '', '0'),
('RES_ID_UISCREENRIVAL', 'UIScreenRival', 'Release/Screens/UIScreenRival', '', '0', '', '0'),
('RES_ID_UISCREENARENA', 'UIScreenArena', 'Release/Screens/UIScreenArena', '', '0', '', '0'),
('RES_ID_UISCREENQUESTSELECT', 'UIScreenQuestSelect', 'Release/Screens/UIScreenQuestSelect', '', '0', '', '0');
-- the emblem editor (GNavi icEmblem): its page, the parts cell, and the parts' sprites (RES_ID_I<FILE_PATH> of emblem/getEmblem)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEEMBLEMEDITOR', 'UIPageEmblemEditor', 'Release/400_Emblem/UIPageEmblemEditor', '', '0', '', '0'),
('RES_ID_UIOBJECT_PARTSCELL', 'UIObject_PartsCell', 'Release/400_Emblem/UIObject_PartsCell', '', '0', '', '0'),
('RES_ID_COMMONUI_TAB_BG_02_02', 'COMMONUI_TAB_BG_02_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_DECO_SCROLL_01', 'COMMONUI_DECO_SCROLL_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201001', 'I60201001', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201002', 'I60201002', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201011', 'I60201011', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201012', 'I60201012', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60300001', 'I60300001', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60300003', 'I60300003', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60300011', 'I60300011', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201000', 'I60201000', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60201010', 'I60201010', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60300000', 'I60300000', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I60300010', 'I60300010', '', '', '0', 'COMMONUIATLAS', '1');
-- the shop: the gacha page, its boxes (RES_ID_I<OBJECT_FILE_PATH>_*) and tickets (RES_ID_I<FILE_PATH>_ICON) of gacha/getList, its sounds
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGESHOP_MAIN', 'UIPageShop_Main', 'Release/400_Shop/UIPageShop_Main', '', '0', '', '0'),
('RES_ID_UIOBJECTGACHA_GACHAINFO', 'UIObjectGacha_GachaInfo', 'Release/400_Shop/UIObjectGacha_GachaInfo', '', '0', '', '0'),
('RES_ID_UIOBJECTGACHA_PICKUPSERVANT', 'UIObjectGacha_PickupServant', 'Release/400_Shop/UIObjectGacha_PickupServant', '', '0', '', '0'),
('RES_ID_I90300001_BLUR', 'I90300001_BLUR', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300001_BOX', 'I90300001_BOX', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300001_CLOSE', 'I90300001_CLOSE', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300001_OPEN', 'I90300001_OPEN', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300002_BLUR', 'I90300002_BLUR', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300002_BOX', 'I90300002_BOX', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300002_CLOSE', 'I90300002_CLOSE', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I90300002_OPEN', 'I90300002_OPEN', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I40500001_ICON', 'I40500001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I40600001_ICON', 'I40600001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_SE_LWF_GACHABOX_ENTER', 'SE_LWF_GACHABOX_ENTER', 'Release/Sound/SE_UI_WINDOW', '', '0', '', '0'),
('RES_ID_SE_LWF_GACHABOX_BOARD_DOWN', 'SE_LWF_GACHABOX_BOARD_DOWN', 'Release/Sound/SE_UI_WINDOW', '', '0', '', '0'),
('RES_ID_SE_UI_USE_GEM', 'SE_UI_USE_GEM', 'Release/Sound/SE_UI_BUTTON_MAIN', '', '0', '', '0');
-- a gacha's draw: the box and the meeting (LWF), their textures (the crystals RES_ID_I2020000<rank>_ICON_GET, RES_ID_I<ITEM_CODE>_FULL of
-- gacha/execute's units), the result page that opens the unit's detail
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_GACHABOX', 'UIPageCommon_GachaBox', 'Release/400_Shop/UIPageCommon_GachaBox', '', '0', '', '0'),
('RES_ID_LWF_GACHABOX', 'lwf_GachaBox', 'Release/400_Shop/lwf_GachaBox', '', '0', '', '0'),
('RES_ID_I20200001_ICON_GET', 'I20200001_ICON_GET', 'Release/400_Shop/GachaCrystalAtlas', '', '0', '', '0'),
('RES_ID_I20200003_ICON_GET', 'I20200003_ICON_GET', 'Release/400_Shop/GachaCrystalAtlas', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CHARAMIX', 'UIPageCommon_CharaMix', 'Release/400_Shop/UIPageCommon_CharaMix', '', '0', '', '0'),
('RES_ID_LWF_CHARAMIX', 'lwf_CharaMix', 'Release/400_Shop/lwf_CharaMix', '', '0', '', '0'),
('RES_ID_I2001_FULL', 'I2001_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2002_FULL', 'I2002_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_UIPAGEGACHA_RESULT', 'UIPageGacha_Result', 'Release/400_Shop/UIPageGacha_Result', '', '0', '', '0');
-- the other screen (library, skins, options) and the black list
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENOTHER', 'UIScreenOther', 'Release/400_Other/UIScreenOther', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_MAIN', 'UIPageOther_Main', 'Release/400_Other/UIPageOther_Main', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_FPSSETTING', 'UIPageOther_FPSSetting', 'Release/400_Other/UIPageOther_FPSSetting', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_NAMECHANGE', 'UIPageOther_NameChange', 'Release/400_Other/UIPageOther_NameChange', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_NOTIFICATIONSETTINGS', 'UIPageOther_NotificationSettings', 'Release/400_Other/UIPageOther_NotificationSettings', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_TOGGLELABEL', 'UICommonObject_ToggleLabel', 'Release/400_Other/UICommonObject_ToggleLabel', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_GREETINGSETTING', 'UIPageCommon_GreetingSetting', 'Release/400_Other/UIPageCommon_GreetingSetting', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_LOBIRECSETTINGDIALOG', 'UIPageCommon_LobiRecSettingDialog', 'Release/400_Other/UIPageCommon_LobiRecSettingDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_WEBVIEWDIALOG', 'UIPageCommon_WebViewDialog', 'Release/100_Common/UIPageCommon_WebViewDialog', '', '0', '', '0'),
('RES_ID_UISCREENBLACKLIST', 'UIScreenBlackList', 'Release/400_Other/UIScreenBlackList', '', '0', '', '0'),
('RES_ID_UIPAGEBLACKLIST', 'UIPageBlackList', 'Release/400_Other/UIPageBlackList', '', '0', '', '0'),
('RES_ID_UIOBJECT_RIVALCELL', 'UIObjectRivalCell', 'Release/400_Other/UIObjectRivalCell', '', '0', '', '0'),
('RES_ID_SE_UI_TEXTCURSOR', 'SE_UI_TEXTCURSOR', 'Release/Sound/SE_UI_TEXTCURSOR', '', '0', '', '0'),
('RES_ID_SE_UI_ATTACH', 'SE_UI_ATTACH', 'Release/Sound/SE_UI_ATTACH', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_LIBRARY', 'UIPageOther_Library', 'Release/400_Other/UIPageOther_Library', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_LIBRARYSORT', 'UIPageOther_LibrarySort', 'Release/400_Other/UIPageOther_LibrarySort', '', '0', '', '0'),
('RES_ID_UIOBJECT_LIBRARYCELL', 'UIObjectLibraryCell', 'Release/400_Other/UIObjectLibraryCell', '', '0', '', '0'),
('RES_ID_UIPAGEOTHER_LIBRARYFULLIMAGE', 'UIPageOther_LibraryFullImage', 'Release/400_Other/UIPageOther_LibraryFullImage', '', '0', '', '0'),
-- the library's unit thumbnails (UICommonObject_CharacterThumbnail): icons, frames by rarity, backgrounds and attribute icons, sprites of the common atlas
('RES_ID_I2001_ICON', 'I2001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I2002_ICON', 'I2002_ICON', '', '', '0', 'COMMONUIATLAS', '1');
-- presents (my page's mini character): the present page, its item cell, tomorrow's presents and their cell; the item
-- icons (I<FILE_PATH>_ICON) of the server stand-in's presents and the tips NPC, sprites of the common atlas
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMYPAGE_PRESENT', 'UIPageMypage_Present', 'Release/300_MyPage/UIPageMypage_Present', '', '0', '', '0'),
('RES_ID_UIOBJECTMYPAGE_PRESENTCELL', 'UIObjectMypage_PresentCell', 'Release/300_MyPage/UIObjectMypage_PresentCell', '', '0', '', '0'),
('RES_ID_UIPAGEMYPAGE_TOMORROWPRESENT', 'UIPageMyPage_TomorrowPresent', 'Release/300_MyPage/UIPageMyPage_TomorrowPresent', '', '0', '', '0'),
('RES_ID_UIOBJECT_TOMORROWPRESENTCELL', 'UIObject_TomorrowPresentCell', 'Release/300_MyPage/UIObject_TomorrowPresentCell', '', '0', '', '0'),
('RES_ID_I80100001_ICON', 'I80100001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I80100002_ICON', 'I80100002_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I80100003_ICON', 'I80100003_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I80100007_ICON', 'I80100007_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I90400003_TIPS', 'I90400003_TIPS', '', '', '0', 'COMMONUIATLAS', '1');
-- formation (the global navigation's btFormation): its page, the hero cells, the deck, unit and detail pages
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEFORMATION_MAIN', 'UIPageFormation_Main', 'Release/400_Formation/UIPageFormation_Main', '', '0', '', '0'),
('RES_ID_UIOBJECTFORMATION_HEROSETCELL', 'UIObjectFormation_HeroSetCell', 'Release/400_Formation/UIObjectFormation_HeroSetCell', '', '0', '', '0'),
('RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM', 'UIObjectFormation_HeroMasteryRewardItem', 'Release/400_Formation/UIObjectFormation_HeroMasteryRewardItem', '', '0', '', '0'),
('RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM', 'UIObjectFormation_HeroMasteryCostItem', 'Release/400_Formation/UIObjectFormation_HeroMasteryCostItem', '', '0', '', '0'),
('RES_ID_I0103_ICON', 'I0103_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0001_DETAIL', 'I0001_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I0002_DETAIL', 'I0002_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_UIPAGEFORMATION_PARTYCONSTRACTION', 'UIPageFormation_PartyConstraction', 'Release/400_Formation/UIPageFormation_PartyConstraction', '', '0', '', '0'),
('RES_ID_UIOBJECTCOMMON_SERVANTICON', 'UIObjectCommon_ServantIcon', 'Release/400_Formation/UIObjectCommon_ServantIcon', '', '0', '', '0'),
('RES_ID_UIPAGEFORMATION_SETUNIT', 'UIPageFormation_SetUnit', 'Release/400_Formation/UIPageFormation_SetUnit', '', '0', '', '0'),
('RES_ID_UIPAGEFORMATION_DECKNAMECHANGE', 'UIPageFormation_DeckNameChange', 'Release/400_Formation/UIPageFormation_DeckNameChange', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_SERVANTDETAIL', 'UIPageCommon_ServantDetail', 'Release/400_Formation/UIPageCommon_ServantDetail', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_SERVANTDETAILSPCELL', 'UICommonObject_ServantDetailSpCell', 'Release/400_Formation/UICommonObject_ServantDetailSpCell', '', '0', '', '0'),
('RES_ID_UIOBJECTCOMMON_SKINCELL', 'UIObjectCommon_SkinCell', 'Release/400_Formation/UIObjectCommon_SkinCell', '', '0', '', '0'),
('RES_ID_COMMONUI_ICO_RARE_01', 'COMMONUI_ICO_RARE_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_RARE_02', 'COMMONUI_ICO_RARE_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_RARE_03', 'COMMONUI_ICO_RARE_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_RARE_01_01', 'COMMONUI_ICO_RARE_01_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_RARE_01_02', 'COMMONUI_ICO_RARE_01_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_RARE_01_03', 'COMMONUI_ICO_RARE_01_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_THUMB_FRAME_03', 'COMMONUI_THUMB_FRAME_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_CREATURE_DETAILBG_01', 'CREATURE_DETAILBG_01', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_CREATURE_DETAILBG_02', 'CREATURE_DETAILBG_02', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_CREATURE_DETAILBG_03', 'CREATURE_DETAILBG_03', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_CHARAFORMATIONSCREEN_MASK_CREATURE_01', 'CHARAFORMATIONSCREEN_MASK_CREATURE_01', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_CHARAFORMATIONSCREEN_MASK_HERO_01', 'CHARAFORMATIONSCREEN_MASK_HERO_01', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_HERO_DETAILBG', 'HERO_DETAILBG', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_GUARDIAN_DETAILBG', 'GUARDIAN_DETAILBG', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_SE_UI_LEVEL_UP', 'SE_UI_LEVEL_UP', 'Release/Sound/SE_UI_LEVEL_UP', '', '0', '', '0'),
('RES_ID_I0003_ICON', 'I0003_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0003_FULL', 'I0003_FULL', 'Release/Chara/UnitImage', '', '0', '', '0');
INSERT INTO RES_ID_INFO_MST VALUES
-- the strategist note (my page's ButtonMissionView) and the missions (the scroll bar's sprite is the
-- library's row); the note's and the missions' links open screens that other jobs fill
('RES_ID_UIPAGECOMMON_STRATEGISTNOTE', 'UIPageCommon_StrategistNote', 'Release/100_Common/UIPageCommon_StrategistNote', '', '0', '', '0'),
('RES_ID_UIPAGEMISSION_MAIN', 'UIPageMission_Main', 'Release/140_Mission/UIPageMission_Main', '', '0', '', '0'),
('RES_ID_UIOBJECT_MISSIONCELL', 'UIObjectMissionCell', 'Release/140_Mission/UIObjectMissionCell', '', '0', '', '0'),
('RES_ID_UIPAGEMISSION_DIALOG', 'UIPageMission_Dialog', 'Release/140_Mission/UIPageMission_Dialog', '', '0', '', '0'),
-- a novice mission's battle (AppNoviceMissionManager): its hint pop-up
('RES_ID_UIPAGEMAINGAME_BATTLEINFOMATION', 'UIPageMainGame_BattleInformation', 'Release/200_MainGame/UIPageMainGame_BattleInformation', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_WIN', 'UIPageCommon_Win', 'Release/200_MainGame/UIPageCommon_Win', '', '0', '', '0'),
('RES_ID_LWF_WIN', 'LWF_WIN', 'Release/200_MainGame/lwf_Win', '', '0', '', '0');
-- quests (my page's ExpeditionCell and HeroesCell): quest select, stage select, stage confirmation and their cells
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_SE_UI_TRANSITION_ENTER', 'SE_UI_TRANSITION', 'Release/Sound/SE_UI_TRANSITION', '', '0', '', '0'),
('RES_ID_UIPAGEQUESTSELECT', 'UIPageQuestSelect', 'Release/400_Quest/UIPageQuestSelect', '', '0', '', '0'),
('RES_ID_UIOBJECT_QUESTCELL', 'UIObject_QuestCell', 'Release/400_Quest/UIObject_QuestCell', '', '0', '', '0'),
('RES_ID_UIOBJECT_LOCKCHAIN', 'UIObject_LockChain', 'Release/400_Quest/UIObject_LockChain', '', '0', '', '0'),
('RES_ID_UIOBJECT_QUESTBANNERCELL', 'UIObject_QuestBannerCell', 'Release/300_MyPage/UIObject_MypageBannerCell', '', '0', '', '0'),
('RES_ID_QUESTSCREEN_BG_LIST_00', 'QUESTSCREEN_BG_LIST_00', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_QUESTSCREEN_BG_LIST_01', 'QUESTSCREEN_BG_LIST_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_QUESTSCREEN_BTN_00', 'QUESTSCREEN_BTN_00', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_QUESTSCREEN_BTN_01', 'QUESTSCREEN_BTN_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_QUESTSCREEN_BOR_00', 'QUESTSCREEN_BOR_00', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_QUESTSCREEN_BOR_03', 'QUESTSCREEN_BOR_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0001_BATTLE', 'I0001_BATTLE', 'Release/400_Quest/I0001_BATTLE', '', '0', '', '0'),
('RES_ID_I0001_FULL', 'I0001_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I0002_BATTLE', 'I0002_BATTLE', 'Release/400_Quest/I0002_BATTLE', '', '0', '', '0'),
('RES_ID_I0002_FULL', 'I0002_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_UIPAGESTAGESELECT', 'UIPageStageSelect', 'Release/400_Quest/UIPageStageSelect', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGECELL', 'UIObject_StageCell', 'Release/400_Quest/UIObject_StageCell', '', '0', '', '0'),
('RES_ID_I90001_ICON', 'I90001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I90002_ICON', 'I90002_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_UIPAGESTAGECONFIRMATION', 'UIPageStageConfirmation', 'Release/400_Quest/UIPageStageConfirmation', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGEREWARDCELL', 'UIObject_StageRewardCell', 'Release/400_Quest/UIObject_StageRewardCell', '', '0', '', '0'),
('RES_ID_I90400002_TIPS', 'I90400002_TIPS', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_UIPAGESTAGECOSTCHECK', 'UIPageStageCostCheck', 'Release/400_Quest/UIPageStageCostCheck', '', '0', '', '0'),
('RES_ID_UIPAGESTAGECHALLENGE', 'UIPageStageChallenge', 'Release/400_Quest/UIPageStageChallenge', '', '0', '', '0');
-- the hero of the battle (quests' character select) and its decks
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENCHARACTERSELECT', 'UIScreenCharacterSelect', 'Release/410_CharacterSelect/UIScreenCharacterSelect', '', '0', '', '0'),
('RES_ID_UIPAGECHARACTERSELECT', 'UIPageCharacterSelect', 'Release/410_CharacterSelect/UIPageCharacterSelect', '', '0', '', '0'),
('RES_ID_I0001_SELICON', 'I0001_SELICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0003_SELICON', 'I0003_SELICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I0001_CUTIN', 'I0001_CUTIN', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I0003_CUTIN', 'I0003_CUTIN', 'Release/Chara/UnitImage', '', '0', '', '0');
-- the stage progress that the character select hands the quest on to (its start button goes to the battle's placement)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENSTAGEPROGRESS', 'UIScreenStageProgress', 'Release/420_StageProgress/UIScreenStageProgress', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEPROGRESS', 'UIPageStageProgress', 'Release/420_StageProgress/UIPageStageProgress', '', '0', '', '0'),
('RES_ID_UIOBJECT_PROGRESSCURSOR', 'UIObject_ProgressCursor', 'Release/420_StageProgress/UIObject_ProgressCursor', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGEPROGRESSLINE', 'UIObject_StageProgressLine', 'Release/420_StageProgress/UIObject_StageProgressLine', '', '0', '', '0'),
('RES_ID_UIOBJECT_WAVEPOINTER', 'UIObject_WavePointer', 'Release/420_StageProgress/UIObject_WavePointer', '', '0', '', '0'),
('RES_ID_I0001_STEP', 'I0001_STEP', 'Release/420_StageProgress/I0001_STEP', '', '0', '', '0'),
('RES_ID_COMMONUI_ICO_MASTERY_01_S', 'COMMONUI_ICO_MASTERY_01_S', '', '', '0', 'COMMONUIATLAS', '1');
-- the placement before a battle (the stage progress's start)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENELECTION', 'UIScreenElection', 'Release/430_Election/UIScreenElection', '', '0', '', '0'),
('RES_ID_UIPAGEELECTION', 'UIPageElection', 'Release/430_Election/UIPageElection', '', '0', '', '0'),
('RES_ID_QUESTSCREEN_ICO_05', 'QUESTSCREEN_ICO_05', '', '', '0', 'COMMONUIATLAS', '1');
-- the stage maker (my page's StageMakerCell): its top, the six steps of making a stage and their cells, the finished
-- dialog; the field thumbnails (I<FILE_PATH>_THUMB of maker/getEditInfo)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGESTAGEMAKER_TOP', 'UIPageStageMaker_Top', 'Release/510_StageMaker/UIPageStageMaker_Top', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEFIELD', 'UIPageStageMaker_CreateField', 'Release/510_StageMaker/UIPageStageMaker_CreateField', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGEMAKERFIELDCELL', 'UIObject_StageMakerFieldCell', 'Release/510_StageMaker/UIObject_StageMakerFieldCell', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEITEMSELECT', 'UIPageStageMaker_CreateItemSelect', 'Release/510_StageMaker/UIPageStageMaker_CreateItemSelect', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGEMAKERITEM', 'UIObject_StageMakerItem', 'Release/510_StageMaker/UIObject_StageMakerItem', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEUNITSELECT', 'UIPageStageMaker_CreateUnitSelect', 'Release/510_StageMaker/UIPageStageMaker_CreateUnitSelect', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEELECTION', 'UIPageStageMaker_CreateElection', 'Release/510_StageMaker/UIPageStageMaker_CreateElection', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEAISELECT', 'UIPageStageMaker_CreateAISelect', 'Release/510_StageMaker/UIPageStageMaker_CreateAISelect', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_CREATEOTHEROPTION', 'UIPageStageMaker_CreateOtherOption', 'Release/510_StageMaker/UIPageStageMaker_CreateOtherOption', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_IMAGEDIALOG', 'UIPageStageMaker_ImageDialog', 'Release/510_StageMaker/UIPageStageMaker_ImageDialog', '', '0', '', '0'),
('RES_ID_I91001_THUMB', 'I91001_THUMB', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I91002_THUMB', 'I91002_THUMB', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_UIPAGESTAGEMAKER_PLAYTOP', 'UIPageStageMaker_PlayTop', 'Release/510_StageMaker/UIPageStageMaker_PlayTop', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_MYSTAGETOP', 'UIPageStageMaker_MyStageTop', 'Release/510_StageMaker/UIPageStageMaker_MyStageTop', '', '0', '', '0'),
('RES_ID_UIOBJECT_STAGEMAKECELL', 'UIObject_StageMakeCell', 'Release/510_StageMaker/UIObject_StageMakeCell', '', '0', '', '0'),
('RES_ID_UIPAGESTAGEMAKER_PLAYDIALOG', 'UIPageStageMaker_PlayDialog', 'Release/510_StageMaker/UIPageStageMaker_PlayDialog', '', '0', '', '0');
-- the result of a stage maker battle: the result screen, its background page (the LWF behind it) and the stage maker's
-- result page; the win/lose animations it puts in its grid are art not to be had (blank placeholders)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENRESULT', 'UIScreenResult', 'Release/600_Result/UIScreenResult', '', '0', '', '0'),
('RES_ID_UIPAGERESULT_BACKGROUNDLWF', 'UIPageResult_BackgroundLWF', 'Release/600_Result/UIPageResult_BackgroundLWF', '', '0', '', '0'),
('RES_ID_LWF_RESULTBACK', 'LWF_RESULTBACK', 'Release/600_Result/lwf_ResultBack', '', '0', '', '0'),
('RES_ID_UIPAGERESULT_STAGEMAKER', 'UIPageResult_StageMaker', 'Release/600_Result/UIPageResult_StageMaker', '', '0', '', '0'),
('RES_ID_UIOBJECT_PVPRESULT_WINLWF', 'UIObject_PvPResult_WinLWF', 'Release/600_Result/UIObject_PvPResult_WinLWF', '', '0', '', '0'),
('RES_ID_UIOBJECT_PVPRESULT_LOSELWF', 'UIObject_PvPResult_LoseLWF', 'Release/600_Result/UIObject_PvPResult_LoseLWF', '', '0', '', '0'),
('RES_ID_BGM_RESULT_WIN_LOOP', 'BGM_RESULT_WIN_LOOP', 'Release/Sound/BGM_BATTLE', '', '0', '', '0');
-- the talk scenes (UIScreenTalkStory, its talk page with the LWF background, the talk character), their scenarios
-- (RES_ID_<step>_JSON, Release/Talk) and what those name: backgrounds, characters (art not to be had: blank placeholders)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UISCREENTALKSTORY', 'UIScreenTalkStory', 'Release/140_Talk/UIScreenTalkStory', '', '0', '', '0'),
('RES_ID_UIPAGETALK_STORYLWFBACK', 'UIPageTalk_StoryLWFBack', 'Release/140_Talk/UIPageTalk_StoryLWFBack', '', '0', '', '0'),
('RES_ID_UIOBJECTTALK_TALKCHARACTER', 'UIObjectTalk_TalkCharacter', 'Release/140_Talk/UIObjectTalk_TalkCharacter', '', '0', '', '0'),
('RES_ID_UIOBJECTTUTORIAL_FOCUSBOARD', 'UIObjectTutorial_focusBoard', 'Release/130_Tutorial/UIObjectTutorial_focusBoard', '', '0', '', '0'),
('RES_ID_LWF_STORYBACK', 'lwf_StoryBack', 'Release/140_Talk/lwf_StoryBack', '', '0', '', '0'),
('RES_ID_S0030_TALK_JSON', 'S0030_TALK', 'Release/Talk/S0030_TALK', '', '0', '', '0'),
('RES_ID_STORY10101_OP_JSON', 'STORY10101_OP', 'Release/Talk/STORY10101_OP', '', '0', '', '0'),
('RES_ID_BG_STORY_01', 'BG_STORY_01', 'Release/Talk/BG_STORY_01', '', '0', '', '0'),
('RES_ID_I0002_TALK', 'I0002_TALK', 'Release/Chara/I0002_TALK', '', '0', '', '0');
-- messages (my page's ButtonBBS): the message views, their cells, a message's detail, writing one and choosing its
-- target; the posters' emblems, sprites of the common atlas
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMESSAGEDIALOG_MESSAGEVIEW_MYPAGE', 'UIPageMessageDialog_MessageView_MyPage', 'Release/150_Message/UIPageMessageDialog_MessageView_MyPage', '', '0', '', '0'),
('RES_ID_UIPAGEMESSAGEDIALOG_MESSAGEVIEW_BBS', 'UIPageMessageDialog_MessageView_BBS', 'Release/150_Message/UIPageMessageDialog_MessageView_BBS', '', '0', '', '0'),
('RES_ID_UIOBJECT_MESSAGECELL', 'UIObject_MessageCell', 'Release/150_Message/UIObject_MessageCell', '', '0', '', '0'),
('RES_ID_UIOBJECT_MESSAGECELL_HISTORY', 'UIObject_MessageCell_History', 'Release/150_Message/UIObject_MessageCell_History', '', '0', '', '0'),
('RES_ID_UIPAGEMESSAGEDIALOG_SHOWDETAIL', 'UIPageMessageDialog_ShowDetail', 'Release/150_Message/UIPageMessageDialog_ShowDetail', '', '0', '', '0'),
('RES_ID_UIPAGEMESSAGEDIALOG_WRITE', 'UIPageMessageDialog_Write', 'Release/150_Message/UIPageMessageDialog_Write', '', '0', '', '0'),
('RES_ID_UIPAGEMESSAGEDIALOG_SELECTTARGET', 'UIPageMessageDialog_SelectTarget', 'Release/150_Message/UIPageMessageDialog_SelectTarget', '', '0', '', '0'),
('RES_ID_UIOBJECT_MESSAGETARGETCELL', 'UIObject_MessageTargetCell', 'Release/150_Message/UIObject_MessageTargetCell', '', '0', '', '0'),
('RES_ID_I90100001_EMBLEM', 'I90100001_EMBLEM', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I90100002_EMBLEM', 'I90100002_EMBLEM', '', '', '0', 'COMMONUIATLAS', '1');
-- watching battles (my page's WatchingGameCell, the GNavi's btMenuWatch): the list page and its cell
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEWATCHING_MAIN', 'UIPageWatching_Main', 'Release/210_Watching/UIPageWatching_Main', '', '0', '', '0'),
('RES_ID_UIOBJECT_WATCHINGCELL', 'UIObject_WatchingCell', 'Release/210_Watching/UIObject_WatchingCell', '', '0', '', '0');
-- rivals (the GNavi's btMenuRival, the strategist note): the rival page and another user's deck
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGERIVAL_TOP', 'UIPageRival_Top', 'Release/410_Rival/UIPageRival_Top', '', '0', '', '0'),
('RES_ID_UIPAGERIVAL_OTHERUSERDECKVIEWER', 'UIPageRival_OtherUserDeckViewer', 'Release/410_Rival/UIPageRival_OtherUserDeckViewer', '', '0', '', '0');
-- the battle's menu (giving up) and the yes/no dialog with a sub message (the give-up's and the continue's)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMAINGAME_MENU', 'UIPageMainGame_Menu', 'Release/200_MainGame/UIPageMainGame_Menu', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_YESNODIALOGADDSUB', 'UIPageCommon_YesNoDialogAddSub', 'Release/100_Common/UIPageCommon_YesNoDialogAddSub', '', '0', '', '0');
-- the tutorial (AppTutorialManager's steps): the battle's talk page and its scenarios (Release/Talk)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGETUTORIAL_BATTLETALK', 'UIPageTutorial_BattleTalk', 'Release/130_Tutorial/UIPageTutorial_BattleTalk', '', '0', '', '0'),
('RES_ID_S0040_BATTLE_JSON', 'S0040_BATTLE', 'Release/Talk/S0040_BATTLE', '', '0', '', '0'),
('RES_ID_S0050_TALK_JSON', 'S0050_TALK', 'Release/Talk/S0050_TALK', '', '0', '', '0'),
('RES_ID_S0080_TALK_JSON', 'S0080_TALK', 'Release/Talk/S0080_TALK', '', '0', '', '0'),
('RES_ID_S0090_PROGRESS_JSON', 'S0090_PROGRESS', 'Release/Talk/S0090_PROGRESS', '', '0', '', '0'),
('RES_ID_S0100_ELECTION_JSON', 'S0100_ELECTION', 'Release/Talk/S0100_ELECTION', '', '0', '', '0'),
('RES_ID_S0110_BATTLE_JSON', 'S0110_BATTLE', 'Release/Talk/S0110_BATTLE', '', '0', '', '0'),
('RES_ID_S0130_TALK_JSON', 'S0130_TALK', 'Release/Talk/S0130_TALK', '', '0', '', '0'),
('RES_ID_S0150_01_TALK_JSON', 'S0150_01_TALK', 'Release/Talk/S0150_01_TALK', '', '0', '', '0'),
('RES_ID_S0180_TALK_JSON', 'S0180_TALK', 'Release/Talk/S0180_TALK', '', '0', '', '0'),
('RES_ID_S0190_MYPAGE_JSON', 'S0190_MYPAGE', 'Release/Talk/S0190_MYPAGE', '', '0', '', '0'),
('RES_ID_S0200_SHOP_JSON', 'S0200_SHOP', 'Release/Talk/S0200_SHOP', '', '0', '', '0'),
('RES_ID_S0220_SHOP_JSON', 'S0220_SHOP', 'Release/Talk/S0220_SHOP', '', '0', '', '0'),
('RES_ID_S0230_MYPAGE_JSON', 'S0230_MYPAGE', 'Release/Talk/S0230_MYPAGE', '', '0', '', '0'),
('RES_ID_S0240_FORMATION_01_JSON', 'S0240_FORMATION_01', 'Release/Talk/S0240_FORMATION_01', '', '0', '', '0'),
('RES_ID_S0240_FORMATION_02_JSON', 'S0240_FORMATION_02', 'Release/Talk/S0240_FORMATION_02', '', '0', '', '0'),
('RES_ID_S0250_MYPAGE_JSON', 'S0250_MYPAGE', 'Release/Talk/S0250_MYPAGE', '', '0', '', '0'),
('RES_ID_UIPAGETUTORIAL_ELECTIONTALK', 'UIPageTutorial_ElectionTalk', 'Release/130_Tutorial/UIPageTutorial_ElectionTalk', '', '0', '', '0'),
('RES_ID_UISCREENTUTORIAL', 'UIScreenTutorial', 'Release/Screens/UIScreenTutorial', '', '0', '', '0'),
('RES_ID_UIPAGETUTORIAL_TIPSDISP', 'UIPageTutorial_TipsDisp', 'Release/130_Tutorial/UIPageTutorial_TipsDisp', '', '0', '', '0'),
('RES_ID_UIOBJECTTUTORIAL_TIPSDISPCELL', 'UIObjectTutorial_TipsDispCell', 'Release/130_Tutorial/UIObjectTutorial_TipsDispCell', '', '0', '', '0'),
('RES_ID_TUTORIALSCREEN_TIPS_01', 'TutorialScreen_Tips_01', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_TUTORIALSCREEN_TIPS_02', 'TutorialScreen_Tips_02', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_TUTORIALSCREEN_TIPS_03', 'TutorialScreen_Tips_03', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_TUTORIALSCREEN_TIPS_04', 'TutorialScreen_Tips_04', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_TUTORIALSCREEN_TIPS_05', 'TutorialScreen_Tips_05', 'Release/Chara/UnitImage', '', '0', '', '0');
-- the hero's level up (the formation's btLevelUp: the confirm dialog, the level up page) and its mastery rewards (btRewardList:
-- the list dialog and its cell); the mastery level icons and the reward cell's background, sprites of the common atlas
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEFORMATION_HEROLEVELUPCONFIRMDIALOG', 'UIPageFormation_HeroLevelUpConfirmDialog', 'Release/400_Formation/UIPageFormation_HeroLevelUpConfirmDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_MASTERYLEVELUP', 'UIPageCommon_MasteryLevelUp', 'Release/400_Formation/UIPageCommon_MasteryLevelUp', '', '0', '', '0'),
('RES_ID_UIPAGEFORMATION_MASTERYREWARDLISTDIALOG', 'UIPageFormation_MasteryRewardListDialog', 'Release/400_Formation/UIPageFormation_MasteryRewardListDialog', '', '0', '', '0'),
('RES_ID_UIOBJECT_MASTERYREWARDCELL', 'UIObject_MasteryRewardCell', 'Release/400_Formation/UIObject_MasteryRewardCell', '', '0', '', '0'),
('RES_ID_COMMONUI_ICO_MASTERY_01', 'COMMONUI_ICO_MASTERY_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_MASTERY_02', 'COMMONUI_ICO_MASTERY_02', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_MASTERY_03', 'COMMONUI_ICO_MASTERY_03', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_MASTERY_04', 'COMMONUI_ICO_MASTERY_04', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_ICO_MASTERY_05', 'COMMONUI_ICO_MASTERY_05', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_COMMONUI_BG_26', 'COMMONUI_BG_26', '', '', '0', 'COMMONUIATLAS', '1');
-- the PvP arena (my page's PvPCell): the arena list and its cell, an arena's detail, the matching wait; the arenas' backgrounds
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEARENALIST', 'UIPageArenaList', 'Release/440_Arena/UIPageArenaList', '', '0', '', '0'),
('RES_ID_UIOBJECT_ARENACELL', 'UIObject_ArenaCell', 'Release/440_Arena/UIObject_ArenaCell', '', '0', '', '0'),
('RES_ID_UIPAGEARENADETAIL', 'UIPageArenaDetail', 'Release/440_Arena/UIPageArenaDetail', '', '0', '', '0'),
('RES_ID_UIPAGEARENAMATCHINGWAIT', 'UIPageArenaMatchingWait', 'Release/440_Arena/UIPageArenaMatchingWait', '', '0', '', '0'),
('RES_ID_I9001_BATTLE', 'I9001_BATTLE', 'Release/440_Arena/I9001_BATTLE', '', '0', '', '0'),
('RES_ID_I9002_BATTLE', 'I9002_BATTLE', 'Release/440_Arena/I9002_BATTLE', '', '0', '', '0'),
('RES_ID_LWF_MATCHING_LOAD_BETA', 'LWF_MATCHING_LOAD_BETA', 'Release/440_Arena/lwf_Matching_Load_Beta', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_MATCHING_VS', 'UIPageCommon_Matching_Vs', 'Release/440_Arena/UIPageCommon_Matching_Vs', '', '0', '', '0'),
('RES_ID_LWF_MATCHING_VS_VER2', 'LWF_MATCHING_VS_VER2', 'Release/440_Arena/lwf_Matching_Vs_ver2', '', '0', '', '0'),
('RES_ID_BGM_PVP_LOCALBATTLE', 'BGM_PVP_LOCALBATTLE', 'Release/Sound/BGM_BATTLE', '', '0', '', '0'),
('RES_ID_SE_LWF_MATCHING_STONEDOOR', 'SE_LWF_MATCHING_STONEDOOR', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_LWF_MATCHING_CUTTING', 'SE_LWF_MATCHING_CUTTING', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_LWF_MATCHING_SEARCHING_ICON', 'SE_LWF_MATCHING_SEARCHING_ICON', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_BATTLESTART', 'UIPageCommon_BattleStart', 'Release/200_MainGame/UIPageCommon_BattleStart', '', '0', '', '0'),
('RES_ID_LWF_BATTLESTART', 'LWF_BATTLESTART', 'Release/200_MainGame/lwf_BattleStart', '', '0', '', '0');
-- the quest result: its page (the captured units' crystals, LWF_EXPRESULT) and the experience page it opens
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGERESULT_QUEST', 'UIPageResult_Quest', 'Release/600_Result/UIPageResult_Quest', '', '0', '', '0'),
('RES_ID_LWF_EXPRESULT', 'LWF_EXPRESULT', 'Release/600_Result/lwf_ExpResult', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_GETEXP', 'UIPageCommon_GetExp', 'Release/600_Result/UIPageCommon_GetExp', '', '0', '', '0'),
('RES_ID_UIOBJECTCOMMON_GETEXPCELL', 'UIObjectCommon_GetExpCell', 'Release/600_Result/UIObjectCommon_GetExpCell', '', '0', '', '0');
-- the stage progress's give-up dialog (the units captured so far) that leads to the quest result
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEGIVEUPDIALOG', 'UIPageGiveUpDialog', 'Release/420_StageProgress/UIPageGiveUpDialog', '', '0', '', '0'),
('RES_ID_UIOBJECT_CHAPTUERDCHARACTERPAGEVIEW', 'UIObject_ChaptuerdCharacterPageView', 'Release/420_StageProgress/UIObject_ChaptuerdCharacterPageView', '', '0', '', '0');
-- my page's season result (mainPage's currentSeasonInfo): the page, its LWF, the rank and guide sprites, the LWF's sounds
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_SEASONRESULT', 'UIPageCommon_SeasonResult', 'Release/100_Common/UIPageCommon_SeasonResult', '', '0', '', '0'),
('RES_ID_LWF_SEASON_RESULT', 'LWF_SEASON_RESULT', 'Release/100_Common/lwf_SeasonResult', '', '0', '', '0'),
('RES_ID_SEASON_RANK_01', 'SEASON_RANK_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_SEASON_CHARA_01', 'SEASON_CHARA_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_SE_UI_GET_ITEM', 'SE_UI_GET_ITEM', 'Release/Sound/SE_UI_WINDOW', '', '0', '', '0'),
('RES_ID_SE_BATTLE_TIMEPLATE', 'SE_BATTLE_TIMEPLATE', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_EF6003', 'SE_EF6003', 'Release/Sound/SE_BATTLE', '', '0', '', '0'),
('RES_ID_SE_LWF_CHARAMIX_SHINE', 'SE_LWF_CHARAMIX_SHINE', 'Release/Sound/SE_UI_WINDOW', '', '0', '', '0'),
('RES_ID_SE_UI_VALUEADD_LOOP', 'SE_UI_VALUEADD_LOOP', 'Release/Sound/SE_BATTLE', '', '0', '', '0');
-- my page's mini character (btDeshi when no present waits): the disciples' page, a disciple's cell, its name change, a mini character's motion
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMYPAGE_MINICHARACTER', 'UIPageMypage_MiniCharacter', 'Release/300_MyPage/UIPageMypage_MiniCharacter', '', '0', '', '0'),
('RES_ID_UIOBJECTMYPAGE_MINICHARADIALOG', 'UIObjectMypage_MiniCharaDialog', 'Release/300_MyPage/UIObjectMypage_MiniCharaDialog', '', '0', '', '0'),
('RES_ID_UIPAGEMYPAGE_DESHINAMECHANGE', 'UIPageMypage_DeshiNameChange', 'Release/300_MyPage/UIPageMypage_DeshiNameChange', '', '0', '', '0'),
('RES_ID_MINICHARA_MOTION_0001', 'MINICHARA_MOTION_0001', 'Release/Chara/MiniCharaMotion', '', '0', '', '0');
-- my page's supplied product info (GradeView's btGradeView): the dialog and the delivery banner of mainPage's deliveryInfo
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMYPAGEDIALOG_SUPPLIEDPRODUCTINFO', 'UIPageMypageDialog_SuppliedProductInfo', 'Release/300_MyPage/UIPageMypageDialog_SuppliedProductInfo', '', '0', '', '0'),
('RES_ID_BANNER_DELIVERY01', 'BANNER_DELIVERY01', '', '', '0', 'COMMONUIATLAS', '1');
-- my page's pop-ups (mainPage's popUpInfoList): the review and the questionnaire, their images (the one blank image)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_REVIEWPOPUP', 'UIPageCommon_ReviewPopUp', 'Release/100_Common/UIPageCommon_ReviewPopUp', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_QUESTIONNAIREPOPUP', 'UIPageCommon_QuestionnairePopUp', 'Release/100_Common/UIPageCommon_QuestionnairePopUp', '', '0', '', '0'),
('RES_ID_REVIEW_MAIN_IMAGE', 'REVIEW_MAIN_IMAGE', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_QUESTIONNAIRE_0001', 'QUESTIONNAIRE_0001', 'Release/Chara/UnitImage', '', '0', '', '0');
-- my page's new creatures (mainPage's tmpStockCharaList): the page and its creature cell
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMYPAGE_GETCREATURE', 'UIPageMypage_GetCreature', 'Release/300_MyPage/UIPageMypage_GetCreature', '', '0', '', '0'),
('RES_ID_UIOBJECT_RESULTCREATURECELL', 'UIObject_ResultCreatureCell', 'Release/300_MyPage/UIObject_ResultCreatureCell', '', '0', '', '0');
-- the skin thumbnail's frame (a creature cell's skin; a row of its own, as the skins' job may add it too)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_COMMONUI_THUMB_FRAME_SKIN', 'COMMONUI_THUMB_FRAME_SKIN', '', '', '0', 'COMMONUIATLAS', '1');
-- the tips talk (my page's app talk of mainPage's talkList): the talk page's view
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGETALK_TIPSTALK', 'UIPageTalk_TipsTalk', 'Release/140_Talk/UIPageTalk_StoryLWFBack', '', '0', '', '0');

-- account migration and Twitter: the Twitter dialogs of the title menu and registration, my page's migration code and the options' new one
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_TWITTEROAUTHDIALOG', 'UIPageCommon_TwitterOAuthDialog', 'Release/100_Common/UIPageCommon_TwitterOAuthDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_TWITTERLOGINOAUTHDIALOG', 'UIPageCommon_TwitterLoginOAuthDialog', 'Release/100_Common/UIPageCommon_TwitterLoginOAuthDialog', '', '0', '', '0'),
('RES_ID_UIPAGEMYPAGE_ONETIMEMIGRATIONDIALOG', 'UIPageMypage_OneTimeMigrationDialog', 'Release/300_MyPage/UIPageMypage_OneTimeMigrationDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_REQUESTNEWMIGRATIONCODE', 'UIPageCommon_RequestNewMigrationCode', 'Release/100_Common/UIPageCommon_RequestNewMigrationCode', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CONFIRMMIGRATIONCODE', 'UIPageCommon_ConfirmMigrationCode', 'Release/100_Common/UIPageCommon_ConfirmMigrationCode', '', '0', '', '0');
-- skins (the GNavi's btMenuSkin, the formation's: the skin list page and its thumbnail cell; a unit detail's skin list sends
-- chara/setSkin): the skins' icons (sprites of the common atlas; their frame is the creature cell's row) and their art (the blank unit image)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEOTHER_SKINLIST', 'UIPageOther_SkinList', 'Release/400_Other/UIPageOther_SkinList', '', '0', '', '0'),
('RES_ID_UIOBJECT_SKINTHUMBNAIL', 'UIObject_SkinThumbnail', 'Release/400_Other/UIObject_SkinThumbnail', '', '0', '', '0'),
('RES_ID_I2101_ICON', 'I2101_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I2102_ICON', 'I2102_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I2101_FULL', 'I2101_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2102_FULL', 'I2102_FULL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2101_DETAIL', 'I2101_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0');
-- the unit get plan (the strategist note's btUnitGetPlan): the page, its day cell and the locked-on units' thumbnails
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_UNITGETPLAN', 'UIPageCommon_UnitGetPlan', 'Release/100_Common/UIPageCommon_UnitGetPlan', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_UNITGETPLANCELL', 'UICommonObject_UnitGetPlanCell', 'Release/100_Common/UICommonObject_UnitGetPlanCell', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_PLANETHUMBNAIL', 'UICommonObject_PlaneThumbnail', 'Release/100_Common/UICommonObject_PlaneThumbnail', '', '0', '', '0');
-- the formation's unit exchange (a party unit's detail, its page jump; its remove sound) and the units' sort (the set unit page's btSort)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEFORMATION_SETUNITEXCHANGE', 'UIPageFormation_SetUnitExchange', 'Release/400_Formation/UIPageFormation_SetUnitExchange', '', '0', '', '0'),
('RES_ID_UIPAGEFORMATION_SETUNITSORT', 'UIPageFormation_SetUnitSort', 'Release/400_Formation/UIPageFormation_SetUnitSort', '', '0', '', '0'),
('RES_ID_SE_UI_REMOVE', 'SE_UI_REMOVE', 'Release/Sound/SE_UI_REMOVE', '', '0', '', '0');
-- free battle (my page's IntrasquadGameCell, the GNavi's btMenuTeamBattle): the top, the near-user list and its cell, the challenge and its answer, the password setting
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEFREEBATTLE_TOP', 'UIPageFreeBattle_Top', 'Release/220_FreeBattle/UIPageFreeBattle_Top', '', '0', '', '0'),
('RES_ID_UIPAGEFREEBATTLE_NEARUSERLIST', 'UIPageFreeBattle_NearUserList', 'Release/220_FreeBattle/UIPageFreeBattle_NearUserList', '', '0', '', '0'),
('RES_ID_UIOBJECT_FREEBATTLEPLAYERCELL', 'UIObject_FreeBattlePlayerCell', 'Release/220_FreeBattle/UIObject_FreeBattlePlayerCell', '', '0', '', '0'),
('RES_ID_UIPAGEFREEBATTLE_CHALLENGERDIALOG', 'UIPageFreeBattle_ChallengerDialog', 'Release/220_FreeBattle/UIPageFreeBattle_ChallengerDialog', '', '0', '', '0'),
('RES_ID_UIPAGEFREEBATTLE_CHALLENGERESPONSEDIALOG', 'UIPageFreeBattle_ChallengeResponseDialog', 'Release/220_FreeBattle/UIPageFreeBattle_ChallengeResponseDialog', '', '0', '', '0'),
('RES_ID_UIPAGEFREEBATTLE_PASSWORDSETTING', 'UIPageFreeBattle_PasswordSetting', 'Release/220_FreeBattle/UIPageFreeBattle_PasswordSetting', '', '0', '', '0');
-- the PvP battle's result (UIPageResult_PvP): the page and the rank symbol of pvp/endGame's rankInfo, a sprite of the common atlas
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGERESULT_PVP', 'UIPageResult_PvP', 'Release/600_Result/UIPageResult_PvP', '', '0', '', '0'),
('RES_ID_PVP_RANK_C', 'PVP_RANK_C', '', '', '0', 'COMMONUIATLAS', '1');
-- the gem page (the GNavi's btGem, btMenuItem, btVm): the page, its cell, the age check, the purchase confirmation, the waiting page of a purchase
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEGEM', 'UIPageGem', 'Release/400_Shop/UIPageGem', '', '0', '', '0'),
('RES_ID_UIOBJECTGEMCELL', 'UIObjectGemCell', 'Release/400_Shop/UIObjectGemCell', '', '0', '', '0'),
('RES_ID_UIPAGEGEM_CHECKAGE', 'UIPageGem_CheckAge', 'Release/400_Shop/UIPageGem_CheckAge', '', '0', '', '0'),
('RES_ID_UIPAGEGEM_PURCHASEYESNODIALOG', 'UIPageGem_PurchaseYesNoDialog', 'Release/400_Shop/UIPageGem_PurchaseYesNoDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_LOADSEQUENCE', 'UIPageCommon_LoadSequence', 'Release/100_Common/UIPageCommon_LoadSequence', '', '0', '', '0'),
('RES_ID_UIPAGEGEM_PACKAGEDIALOG', 'UIPageGem_PackageDialog', 'Release/400_Shop/UIPageGem_PackageDialog', '', '0', '', '0');
-- selling (the shop's btSellCreature): the sale list page
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGESHOP_SELLCREATURE', 'UIPageShop_SellCreature', 'Release/400_Shop/UIPageShop_SellCreature', '', '0', '', '0');
-- the item list (the gem page's btItemList): the page, its cell, the medal's icon
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_ITEMLIST', 'UIPageCommon_ItemList', 'Release/100_Common/UIPageCommon_ItemList', '', '0', '', '0'),
('RES_ID_UIOBJECTCOMMON_TICKETCELL', 'UIObjectCommon_TicketCell', 'Release/100_Common/UIObjectCommon_TicketCell', '', '0', '', '0'),
('RES_ID_I40700001_ICON', 'I40700001_ICON', '', '', '0', 'COMMONUIATLAS', '1');
-- a unit's search (its detail's btSearch: the ways to obtain it, locking it on): the page and its cell
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_UNITSEARCH', 'UIPageCommon_UnitSearch', 'Release/400_Formation/UIPageCommon_UnitSearch', '', '0', '', '0'),
('RES_ID_UICOMMONOBJECT_UNITSEARCHCELL', 'UICommonObject_UnitSearchCell', 'Release/400_Formation/UICommonObject_UnitSearchCell', '', '0', '', '0');
-- buying a skin (a unit detail's skin cell's btBuy): the confirm page and its background (the blank unit image)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIOBJECTCOMMON_SKINCONFIRM', 'UIObjectCommon_SkinConfirm', 'Release/400_Formation/UIObjectCommon_SkinConfirm', '', '0', '', '0'),
('RES_ID_TWITTER_CREATURE_BG', 'TWITTER_CREATURE_BG', 'Release/Chara/UnitImage', '', '0', '', '0');
-- issue 41: the stage maker's send challenge dialog (a stage's btShare)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGESTAGEMAKER_SENDCHALLENGEDIALOG', 'UIPageStageMaker_SendChallengeDialog', 'Release/510_StageMaker/UIPageStageMaker_SendChallengeDialog', '', '0', '', '0');
-- issue 42: the debug banner of my page (getGlobalInfo's BANNER004, CHANGE_SCREEN RES_ID_UISCREENDEBUG)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_BANNER004_MYROOM', 'BANNER004_MYROOM', '', '', '0', 'COMMONUIATLAS', '1'),
-- the debug title's PvP result tests: their rank symbols (rankFilePath), sprites of the common atlas
('RES_ID_RANKSCREEN_EMBLEM_01_G_01', 'RankScreen_Emblem_01_g_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_RANKSCREEN_EMBLEM_04_D_01', 'RankScreen_Emblem_04_d_01', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_RANKSCREEN_EMBLEM_08_MASTER_01', 'RankScreen_Emblem_08_master_01', '', '', '0', 'COMMONUIATLAS', '1'),
-- and the PvP result's rank up and down effects that they show
('RES_ID_UIPAGERESULT_PVP_RANKUPEFFECT', 'UIPageResult_PvP_RankUpEffect', 'Release/600_Result/UIPageResult_PvP_RankUpEffect', '', '0', '', '0'),
('RES_ID_UIPAGERESULT_PVP_RANKDOWNEFFECT', 'UIPageResult_PvP_RankDownEffect', 'Release/600_Result/UIPageResult_PvP_RankDownEffect', '', '0', '', '0');
-- issue 39: the tutorial draw's result list (its thumbnails, btNext to the next step) and the premium page (my page's supplied product info, the presents' btnPremium, a premium item of the gem page)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEGACHA_RESULTLIST', 'UIPageGacha_ResultList', 'Release/400_Shop/UIPageGacha_ResultList', '', '0', '', '0'),
('RES_ID_UIPAGEGEM_PREMIUM', 'UIPageGem_Premium', 'Release/400_Shop/UIPageGem_Premium', '', '0', '', '0');
-- issue 38: the heroes' guardian art (unit/getHeroList's GUARDIAN_INFO), the Wolf's skin 2102 worn, the library's units in detail (the blank unit image)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_I50201001_DETAIL', 'I50201001_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2102_DETAIL', 'I2102_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2001_DETAIL', 'I2001_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_I2002_DETAIL', 'I2002_DETAIL', 'Release/Chara/UnitImage', '', '0', '', '0');
-- issue 40: my page's HeroesCell (the heroes' quest select, its screen: the character select's and the battle's back), the locked map's tip
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEHEROESQUESTSELECT', 'UIPageHeroesQuestSelect', 'Release/400_Quest/UIPageHeroesQuestSelect', '', '0', '', '0'),
('RES_ID_UISCREENHEROESQUESTSELECT', 'UIScreenHeroesQuestSelect', 'Release/Screens/UIScreenHeroesQuestSelect', '', '0', '', '0'),
('RES_ID_TIPS_WARNING_003_JSON', 'tips_warning_003', 'Release/Talk/tips_warning_003', '', '0', '', '0');
-- issue 49: the debug pages that my page's banners BANNER005 and BANNER006 open (CHANGE_PAGE): the dialog test and the watching by battle ID
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_BANNER005_MYROOM', 'BANNER005_MYROOM', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_BANNER006_MYROOM', 'BANNER006_MYROOM', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_UIPAGEDEBUG_DIALOGTEST', 'UIPageDebug_DialogTest', 'Release/990_Debug/UIPageDebug_DialogTest', '', '0', '', '0'),
('RES_ID_UIPAGEDEBUG_WATCHINGINPUTID', 'UIPageDebug_WatchingInputId', 'Release/990_Debug/UIPageDebug_WatchingInputId', '', '0', '', '0');
-- issue 48: the share dialog (the library's full image, the unit detail, the meeting, the party, the gacha menu) and the placement's unit mini detail
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_SHAREDIALOG', 'UIPageCommon_ShareDialog', 'Release/100_Common/UIPageCommon_ShareDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CHARACTERMINIDETAILDIALOG', 'UIPageCommon_CharacterMiniDetailDialog', 'Release/100_Common/UIPageCommon_CharacterMiniDetailDialog', '', '0', '', '0');

-- issue 47: the battle page's battle log and its icons, the cross fire's target mark
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMAINGAME_BATTLELOG', 'UIPageMainGame_BattleLog', 'Release/200_MainGame/UIPageMainGame_BattleLog', '', '0', '', '0'),
('RES_ID_MGOBJECT_UIBATTLELOGICON', 'MGObject_UIBattleLogIcon', 'Release/200_MainGame/MGObject_UIBattleLogIcon', '', '0', '', '0'),
('RES_ID_MGOBJECT_UIBATTLELOGICON_ENEMY', 'MGObject_UIBattleLogIcon', 'Release/200_MainGame/MGObject_UIBattleLogIcon', '', '0', '', '0'),
('RES_ID_MGOBJECT_TARGET', 'MGObject_Target', 'Release/200_MainGame/MGObject_Target', '', '0', '', '0');
-- issue 45: the battle's cross fire (its dialog, cut-in and outcome LWFs, the units' cut-in art) and hunt (its item list and item cell, the
-- capture items' icons, the capture ratio over a unit, the mark of a unit that can't be hunted, the capture success cut-in)
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGEMAINGAME_CROSSFIREDIALOG', 'UIPageMainGame_CrossfireDialog', 'Release/200_MainGame/UIPageMainGame_CrossfireDialog', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CROSSFIRE', 'UIPageCommon_CrossFire', 'Release/200_MainGame/UIPageCommon_CrossFire', '', '0', '', '0'),
('RES_ID_LWF_CROSSFIRE', 'lwf_CrossFire', 'Release/200_MainGame/lwf_CrossFire', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CROSSFIRE_SUC', 'UIPageCommon_CrossFire_Suc', 'Release/200_MainGame/UIPageCommon_CrossFire_Suc', '', '0', '', '0'),
('RES_ID_LWF_CROSSFIRE_SUC', 'lwf_CrossFire_Suc', 'Release/200_MainGame/lwf_CrossFire_Suc', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CROSSFIRE_FAIL', 'UIPageCommon_CrossFire_Fail', 'Release/200_MainGame/UIPageCommon_CrossFire_Fail', '', '0', '', '0'),
('RES_ID_LWF_CROSSFIRE_FAIL', 'lwf_CrossFire_Fail', 'Release/200_MainGame/lwf_CrossFire_Fail', '', '0', '', '0'),
('RES_ID_I0002_CUTIN', 'I0002_CUTIN', 'Release/Chara/UnitImage', '', '0', '', '0'),
('RES_ID_UIPAGEMAINGAME_HUNTDIALOG', 'UIPageMainGame_HuntDialog', 'Release/200_MainGame/UIPageMainGame_HuntDialog', '', '0', '', '0'),
('RES_ID_MGOBJECT_HUNTITEM', 'MGObject_HuntItem', 'Release/200_MainGame/MGObject_HuntItem', '', '0', '', '0'),
('RES_ID_I40300001_ICON', 'I40300001_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_I40300002_ICON', 'I40300002_ICON', '', '', '0', 'COMMONUIATLAS', '1'),
('RES_ID_MGOBJECT_HUNTRAITOTEXT', 'MGObject_HuntRaitoText', 'Release/200_MainGame/MGObject_HuntRaitoText', '', '0', '', '0'),
('RES_ID_MGOBJECT_CANNOTHUNT', 'MGObject_CanNotHunt', 'Release/200_MainGame/MGObject_CanNotHunt', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_CAPTURESUCCESS', 'UIPageCommon_CaptureSuccess', 'Release/200_MainGame/UIPageCommon_CaptureSuccess', '', '0', '', '0'),
('RES_ID_LWF_CAPTURESUCCESS', 'lwf_CaptureSuccess', 'Release/200_MainGame/lwf_CaptureSuccess', '', '0', '', '0');
-- issue 46: the battle's turn cut-in (and the assault time's), the draw, the wanted boss and its target mark, the guardian's skill name, a unit's charge marks, a field item, the battle end's message plate, the continue with too few gems
INSERT INTO RES_ID_INFO_MST VALUES
('RES_ID_UIPAGECOMMON_TURN', 'UIPageCommon_Turn', 'Release/200_MainGame/UIPageCommon_Turn', '', '0', '', '0'),
('RES_ID_LWF_TURN', 'LWF_TURN', 'Release/200_MainGame/lwf_Turn', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_ASSAULTTIME', 'UIPageCommon_AssaultTime', 'Release/200_MainGame/UIPageCommon_AssaultTime', '', '0', '', '0'),
('RES_ID_LWF_ASSAULTTIME', 'LWF_ASSAULTTIME', 'Release/200_MainGame/lwf_AssaultTime', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_DRAW', 'UIPageCommon_Draw', 'Release/200_MainGame/UIPageCommon_Draw', '', '0', '', '0'),
('RES_ID_LWF_DRAW', 'LWF_DRAW', 'Release/200_MainGame/lwf_Draw', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_WANTED', 'UIPageCommon_Wanted', 'Release/200_MainGame/UIPageCommon_Wanted', '', '0', '', '0'),
('RES_ID_LWF_WANTED', 'LWF_WANTED', 'Release/200_MainGame/lwf_Wanted', '', '0', '', '0'),
('RES_ID_MGCUTIN_WDTARGET', 'MGCutin_WdTarget', 'Release/200_MainGame/MGCutin_WdTarget', '', '0', '', '0'),
('RES_ID_MGOBJECT_SKILLTEXT', 'MGObject_SkillText', 'Release/200_MainGame/MGObject_SkillText', '', '0', '', '0'),
('RES_ID_MGOBJECT_3DSKILLCOUNT', 'MGObject_3dSkillCount', 'Release/200_MainGame/MGObject_3dSkillCount', '', '0', '', '0'),
('RES_ID_MGOBJECT_3DITEM', 'MGObject_3dItem', 'Release/200_MainGame/MGObject_3dItem', '', '0', '', '0'),
('RES_ID_MGOBJECT_UIMESSAGEPLATE', 'MGObject_UIMessagePlate', 'Release/200_MainGame/MGObject_UIMessagePlate', '', '0', '', '0'),
('RES_ID_UIPAGEMAINGAME_CONTINUEGEM', 'UIPageMainGame_ContinueGem', 'Release/200_MainGame/UIPageMainGame_ContinueGem', '', '0', '', '0');
