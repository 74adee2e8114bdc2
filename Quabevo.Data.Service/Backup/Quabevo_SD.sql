-- Schema of the system database Quabevo_SD.db3 (beside Quabevo.db3), no password: the tables read through
-- DbSdContext (086 SysAdminParamRepository, CoreCategoryCnRepository) and 004's SystemDataConnectionString (010).
-- The build makes the template Backup/QuabevoData/Quabevo_SD.db3 from this file (Backup/TemplateDatabases.targets).

CREATE TABLE [SYS_ADMIN_PARAM] (
    [REC_ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [WEBSITE] TEXT,
    [PARAMETER_TYPE] TEXT,
    [PARAMETER_NAME] TEXT,
    [PARAMETER_KEY] TEXT,
    [PARAMETER_VALUE] TEXT,
    [PARAMETER_ORDER] NUMERIC,
    [REP_TIME] TEXT
);

CREATE TABLE [Sys_CoreCategoryCn] (
    [REC_ID] INTEGER,
    [CAT_CODE] INTEGER,
    [PARENT_CAT_CODE] INTEGER,
    [CAT_LEVEL] INTEGER,
    [CAT_NAME_EN] TEXT,
    [CAT_NAME_CN] TEXT,
    [CAT_TYPE] TEXT,
    [CAT_STATUS] INTEGER,
    [LAST_UPDATE_TIME] TEXT,
    [LINK_CAT_CODE] TEXT,
    [OLD_CAT_CODE] TEXT,
    [LAST_UPDATER_NO] TEXT,
    [LAST_UPDATER_NAME] TEXT,
    [REP_TIME] TEXT,
    [AIM_CAT_CODE] TEXT,
    [CAT_PROPERTY] TEXT,
    [CAT_DESCRIPTION] TEXT
);

-- raw SQL (no mapper)
CREATE TABLE [Sys_ProdInfo_KeyWord] (
    [KEYWORD_ID] INTEGER PRIMARY KEY,
    [KEYWORD] TEXT
);

-- raw SQL (no mapper)
CREATE TABLE [Sys_ProdInfo_KeyWord_Category] (
    [KEYWORD_ID] INTEGER,
    [CAT_CODE] INTEGER,
    [PROD_NUM] INTEGER
);
