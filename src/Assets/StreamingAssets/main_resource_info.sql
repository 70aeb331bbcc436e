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
('RES_ID_MGOBJECT_3DUNIT', 'MGObject_3dUnit', 'Release/200_MainGame/MGObject_Char3dView', '', '0', '', '0'),
('RES_ID_UIPAGECOMMON_EXPSORTIE', 'UIPageCommon_ExpSortie', 'Release/200_MainGame/UIPageCommon_ExpSortie', '', '0', '', '0'),
('RES_ID_LWF_EXPSORTIE', 'LWF_EXPSORTIE', 'Release/200_MainGame/lwf_ExpSortie', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_EFFECTDISP', 'UIObjectMainGame_EffectDisp', 'Release/200_MainGame/MGObject_TextBase', '', '0', '', '0'),
('RES_ID_UIOBJECTMAINGAME_RECOVERYDISP', 'UIObjectMainGame_RecoveryDisp', 'Release/200_MainGame/MGObject_RecoveryDisp', '', '0', '', '0'),
('RES_ID_EF2001', 'EF2001', 'Release/200_MainGame/EF2001', '', '0', '', '0'),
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
('RES_ID_SE_BATTLE_BUFF_ABILITYUP', 'SE_BATTLE_BUFF_ABILITYUP', 'Release/Sound/SE_BATTLE', '', '0', '', '0');
