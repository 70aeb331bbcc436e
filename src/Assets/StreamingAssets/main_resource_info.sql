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
('RES_ID_BGM_MYSTERY', 'BGM_MYSTERY', 'Release/Sound/BGM_MYSTERY', '', '0', '', '0');
