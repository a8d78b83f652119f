// Stand-in for the host's job utilities (not the product): names, job actions and notifications.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTX.Utilities
{
    public static class Constants
    {
        public const string JTX_JOBS_TABLE = "JTX_JOBS";
        public const string JTX_TABLE_JTX_JOBS_TABLE = "JTX_JOBS";
        public const string JTX_TABLE_JTX_JOB_DEPENDENCY_TABLE = "JTX_DEPENDENCIES";
        public const string JTX_TABLE_TRANSACTIONS = "JTX_TRANSACTIONS";
        public const string FEATCLASS_AOI = "JTX_JOBS_AOI";
        public const string FIELD_JOBID = "JOB_ID";
        public const string FIELD_JTX_DEP_JOB_ID = "DEPJOB_ID";

        public const string PRIV_ASSIGN_ANY_JOB = "AssignAnyJob";
        public const string PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS = "UpdatePropertiesForHeldJobs";
        public const string PRIV_CLOSE_JOB = "CloseJob";
        public const string PRIV_CREATE_JOB = "CreateJob";
        public const string PRIV_EXPORT_JOBS = "ExportJobs";
        public const string PRIV_CAN_EXPORT_TRANSACTIONS = "ExportTransactions";
        public const string PRIV_CAN_RECREATE_WORKFLOW = "RecreateWorkflow";
        public const string PRIV_REOPEN_CLOSED_JOBS = "ReopenClosedJobs";
        public const string PRIV_CAN_SET_DB_LOGIN = "SetDatabaseLogin";
        public const string PRIV_CAN_SUBSCRIBE_NOTIFICATIONS = "SubscribeNotifications";
        public const string PRIV_CAN_UPDATE_USER_PROFILE = "UpdateUserProfile";

        public const string ACTTYPE_ASSIGN_JOB = "AssignJob";
        public const string ACTTYPE_CLOSE_JOB = "CloseJob";
        public const string NOTIF_JOB_ASSIGNED = "JobAssigned";
        public const string NOTIF_JOB_CLOSED = "JobClosed";
        public const string OVERRIDE_ASSIGNED_MODE = "AssignedMode";
        public const string OVERRIDE_ASSIGNED_MODE_MANU = "Manual";
    }

    public static class JobUtilities
    {
        /// <summary>Adds an entry of the named activity type to the job's history.</summary>
        public static void LogJobAction(IJTXDatabase db, IJTXJob job, string activityType, string comment, IPropertySet properties)
        {
            IJTXActivityType type = new JTXConfiguration((JTXDatabase)db).GetActivityType(activityType);
            if (type == null)
                throw new ArgumentException("The database has no activity type " + activityType);
            job.LogJobAction(type, properties, comment);
        }

        /// <summary>Puts the notification type's subject, filled from the job, for its subscribers
        /// into the database's outbox; no mail server is had.</summary>
        public static void SendNotification(string notificationType, IJTXDatabase db, IJTXJob job, IPropertySet properties)
        {
            JTXDatabase jdb = (JTXDatabase)db;
            IJTXNotificationTypeSet types = new JTXConfiguration(jdb).NotificationTypes;
            IJTXNotificationType type = Enumerable.Range(0, types.Count).Select(i => types[i]).FirstOrDefault(t => t.Type == notificationType);
            if (type == null)
                return;
            string subject = type.SubjectTemplate.Replace("[JOB:ID]", job.ID.ToString()).Replace("[JOB:NAME]", job.Name).Replace("[JOB:ASSIGNED_TO]", job.AssignedTo);
            jdb.Execute("INSERT INTO JTX_OUTBOX (TYPE, RECIPIENTS, SUBJECT, JOB_ID) VALUES (@p0, @p1, @p2, @p3)",
                type.Type, string.Join(";", type.Subscribers), subject, job.ID);
        }

        /// <summary>Sets the job's status from its stage and current step, and stores it.</summary>
        public static void UpdateStatusOfJob(IJTXDatabase db, IJTXJob job, bool store)
        {
            JTXJob j = (JTXJob)job;
            JTXStep step = j.CurrentStep;
            // The status here is the current step's name or, with no current step, the stage's
            // enum name without its jtxJobStage prefix; the library's version takes the status
            // configured for the current step instead.
            j.Status = step != null ? step.Name : j.Stage.ToString().Replace("jtxJobStage", "");
            if (store)
                j.Store();
        }
    }

    public static class JTXUtilities
    {
        /// <summary>Shows the stand-in's help file in a window.</summary>
        public static void InvokeHelp()
        {
            Form f = new Form { Text = "Help", Size = new Size(600, 450), Name = "HelpWindow" };
            f.Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical,
                Text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.txt")).Replace("\n", "\r\n")
            });
            f.Show();
        }
    }
}
