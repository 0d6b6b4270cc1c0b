-- Run before every save of a virtual device: creates the table of virtual devices when it is missing.
CREATE TABLE IF NOT EXISTS "VirtualDevice"
(
    "ChamberID" text NOT NULL,
    "DeviceName" text NOT NULL,
    "LastModifyDate" text,
    "FunctionBlock" text,
    PRIMARY KEY ("ChamberID", "DeviceName")
);
