-- The PostgreSQL tables that the chart control (DataAnalysisControl) reads. Names are quoted
-- mixed-case identifiers in the default schema. The process logger writes the rows; the control
-- only writes "VirtualDevice".

-- One row per recipe run.
CREATE TABLE IF NOT EXISTS "RecipeRunHistory"
(
    "RecipeRunGuid" text PRIMARY KEY,      -- the run's id, also "WaferDisplayIndex"."Id" and "SusceptorData"."SusceptorId"
    "SusceptorId" text,
    "UserDefinedId" text,
    "RecipeName" text,                     -- often yyyyMMddHHmmss_<name>
    "ProcessBeginTime" timestamp NOT NULL,
    "ProcessEndTime" timestamp,
    "ProcessIn" text,                      -- the chamber id
    "SusceptorStatus" text,
    "WafersOnSusceptor" text,              -- wafer ids joined with '+'
    "Description" text
);

-- Events of a run; the start of each recipe step is ItemType 'RecipeStepStart' with the remark
-- '工艺运行中：开始<step name>'.
CREATE TABLE IF NOT EXISTS "SusceptorData"
(
    "SusceptorId" text NOT NULL,           -- the run's "RecipeRunGuid"
    "ItemType" text NOT NULL,
    "Time" timestamp NOT NULL,
    "ItemRemark" text
);

-- The order the wafers of a run are shown in, as a comma list such as '03,01,02'.
CREATE TABLE IF NOT EXISTS "WaferDisplayIndex"
(
    "Id" text PRIMARY KEY,                 -- the run's "RecipeRunGuid"
    "DisplayIndex" text
);

-- Formula channels of a chamber (as VirtualDataTable.sql).
CREATE TABLE IF NOT EXISTS "VirtualDevice"
(
    "ChamberID" text NOT NULL,
    "DeviceName" text NOT NULL,            -- without the "PM.VirtualDevice." prefix
    "LastModifyDate" text,                 -- yyyy/MM/dd HH:mm:ss
    "FunctionBlock" text,                  -- the formula, naming channels as PM.x.y
    PRIMARY KEY ("ChamberID", "DeviceName")
);

-- The process data: one table per chamber and day, named "<yyyyMMdd>.<chamber id>", with the
-- sample time as .NET DateTime ticks (local time) and one real, integer or boolean column per
-- channel, named with its full dotted id. For example:
--
-- CREATE TABLE "20140318.PM1"
-- (
--     time bigint PRIMARY KEY,
--     "PM.PCs.P_TMGa_1_Press.Feedback" real
-- );
