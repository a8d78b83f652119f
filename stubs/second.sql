-- Sample data of the stand-in host's second job database.
INSERT INTO JTX_JOB_TYPES VALUES (1, 'Archive');
INSERT INTO JTX_STEPS VALUES (1, 1, 'Scan', 0), (1, 2, 'File', 0);
INSERT INTO JTX_JOBS (JOB_ID, JOB_NAME, JOB_TYPE_ID, ASSIGNED_TO, ASSIGNED_TYPE, STAGE, START_DATE, DESCRIPTION) VALUES
 (1, 'Archive plans 1990', 1, @user, 1, 1, '2026-10-01', 'Old plans'), (2, 'Archive plans 1991', 1, @user, 1, 1, '2026-10-01', 'Old plans');
INSERT INTO JTX_JOB_STEPS SELECT j.JOB_ID, s.STEP_ORDER, s.NAME, s.AUTO_RUN, 0 FROM JTX_JOBS j JOIN JTX_STEPS s ON s.JOB_TYPE_ID = j.JOB_TYPE_ID;
INSERT INTO JTX_SETTINGS VALUES ('AutoStatusAssign', '0');
