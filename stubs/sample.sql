-- Sample data of the stand-in host's first job database.
INSERT INTO JTX_USERS VALUES ('maria', 'Maria Editor', 'maria@example.org'), ('tom', 'Tom Reviewer', 'tom@example.org');
INSERT INTO JTX_GROUPS VALUES ('Editors'), ('Reviewers');
INSERT INTO JTX_JOB_TYPES VALUES (1, 'Map update');
INSERT INTO JTX_STEPS VALUES (1, 1, 'Review request', 0), (1, 2, 'Edit data', 0), (1, 3, 'Check quality', 0), (1, 4, 'Publish', 1);
INSERT INTO JTX_JOBS (JOB_ID, JOB_NAME, JOB_TYPE_ID, ASSIGNED_TO, ASSIGNED_TYPE, STAGE, START_DATE, DUE_DATE, DESCRIPTION, PARENT_JOB) VALUES
 (1, 'Update parcels', 1, @user, 1, 1, '2026-11-02', '2026-12-31', 'Parcel changes of the autumn', NULL),
 (2, 'Update parcels north', 1, @user, 1, 1, '2026-11-03', '2026-12-15', 'North district', 1),
 (3, 'Update parcels south', 1, 'maria', 1, 1, '2026-11-03', '2026-12-15', 'South district', 1),
 (4, 'Fix road names', 1, @user, 1, 1, '2026-11-10', '2027-01-15', 'Road names after the renaming', NULL),
 (5, 'Survey river bank', 1, @user, 1, 1, '2026-11-12', '2027-02-01', 'Waits for the survey team', NULL),
 (6, 'Old boundary request', 1, 'tom', 1, 4, '2026-06-01', '2026-07-01', 'Done in summer', NULL);
INSERT INTO JTX_JOB_STEPS SELECT j.JOB_ID, s.STEP_ORDER, s.NAME, s.AUTO_RUN, 0 FROM JTX_JOBS j JOIN JTX_STEPS s ON s.JOB_TYPE_ID = j.JOB_TYPE_ID;
INSERT INTO JTX_DEPENDENCIES VALUES (4, 1);
INSERT INTO JTX_HOLDS VALUES (5, 'Survey team not available', 1);
INSERT INTO JTX_NOTIFICATION_SUBSCRIBERS VALUES ('JobClosed', 'maria@example.org');
INSERT INTO JTX_CHANGE_RULES VALUES ('Parcel edits', 'Edits inside a parcel job', 'EMAIL'), ('Road edits', 'Edits on roads', 'EMAIL'), ('Log only', 'Logged, not mailed', 'LOG');
INSERT INTO JTX_RULE_SUBSCRIBERS VALUES ('Parcel edits', 'maria@example.org');
INSERT INTO JTX_TRANSACTIONS VALUES (1, 1, 'maria', '2026-11-05', 'INSERT', 'PARCELS'), (2, 1, 'maria', '2026-11-06', 'UPDATE', 'PARCELS'), (3, 4, @user, '2026-11-11', 'UPDATE', 'ROADS');
INSERT INTO JTX_DATA_WORKSPACES VALUES ('DW1', 'Parcels', 1), ('DW2', 'Roads', 0);
INSERT INTO JTX_WORKSPACE_LOGINS VALUES ('DW1', 'maria', 'maria_db', 'maria_pw');
INSERT INTO JTX_SETTINGS VALUES ('AutoStatusAssign', '1');
INSERT INTO JTX_JOBS_AOI VALUES (1, 'POLYGON((0 0, 1 0, 1 1, 0 0))');
