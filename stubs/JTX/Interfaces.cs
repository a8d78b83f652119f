// Stand-in for the host's job library (not the product): the job, database and configuration
// types that src/ calls.
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.JTX
{
    public enum jtxAssignmentType
    {
        jtxAssignmentTypeUnassigned,
        jtxAssignmentTypeUser,
        jtxAssignmentTypeGroup
    }

    public enum jtxJobStage
    {
        jtxJobStageCreated,
        jtxJobStageReady,
        jtxJobStageWorking,
        jtxJobStageDoneWorking,
        jtxJobStageClosed
    }

    public interface IJTXJob
    {
        int ID { get; }
        string Name { get; set; }
        string AssignedTo { get; set; }
        jtxAssignmentType AssignedType { get; set; }
        jtxJobStage Stage { get; }
        string Description { get; set; }
        int ParentJob { get; }
        int[] ChildJobs { get; }
        bool CanClose();
        void Close();
        void Store();
        void LogJobAction(IJTXActivityType activityType, IPropertySet properties, string comment);
    }

    public interface IJTXJob4 : IJTXJob
    {
        void Reopen();
        void RecreateWorkflow(bool autoCommit);
    }

    public interface IJTXJobHolds
    {
        /// <summary>The comments of the job's active holds.</summary>
        List<string> Holds { get; }
    }

    public interface IJTXJobSet
    {
        int Count { get; }
        IJTXJob this[int index] { get; }
    }

    public interface IJTXJobManager
    {
        IJTXJobSet GetJobs(ref int[] ids);
        IJTXJob GetJob(int id);
        IJTXJob CreateJob(int jobTypeId, string name, string description, int parentJobId);
    }

    public interface IJTXJobManager2 : IJTXJobManager
    {
        string SearchJobs(string text, out IJTXQuery query);
    }

    public interface IJTXQuery
    {
        string Tables { get; set; }
        string FieldNames { get; set; }
        string FieldDescriptions { get; set; }
        string WhereClause { get; set; }
        string EvaluateXML();
    }

    public interface IJTXDatabase
    {
        string Alias { get; }
        IJTXJobManager JobManager { get; }
        IJTXQuery CreateQuery();
        string QualifyDatasetName(string name);
        object JTXWorkspace { get; }
        IJTXConfiguration ConfigurationManager { get; }
        IJTXTransactionManager TransactionManager { get; }
        void LogMessage(int level, int code, string message);
    }

    public interface IJTXDatabase2 : IJTXDatabase
    {
        void InvalidateDataWorkspaceNames();
        IJTXSpatialNotificationManager SpatialNotificationManager { get; }
    }

    public interface IJTXDatabaseManager
    {
        IJTXDatabase GetActiveDatabase(bool refresh);
    }

    public interface IJTXDatabaseConnectionManager
    {
        string[] DatabaseNames { get; }
        string ActiveDatabaseName { get; }
        void SetActiveDatabase(string alias);
        IJTXDatabaseConnection GetConnection(string alias);
    }

    public interface IJTXDatabaseConnection
    {
        int DataWorkspaceCount { get; }
        IJTXWorkspaceConfiguration get_DataWorkspace(int index);
    }

    public interface IJTXWorkspaceConfiguration
    {
        string DatabaseID { get; }
        string Name { get; }
        bool IndividualLogins { get; }
        int LoginCount { get; }
        IJTXWorkspaceLogin get_Login(int index);
        IJTXWorkspaceLogin AddLogin(string jtxUserName, string userName, string password);
        void Store();
    }

    public interface IJTXWorkspaceLogin
    {
        string JTXUserName { get; }
        string UserName { get; set; }
        string Password { get; set; }
    }

    public interface IJTXDataWorkspaceName
    {
        string DatabaseID { get; }
        string Name { get; }
    }

    public interface IJTXConfiguration
    {
        IJTXUser GetUser(string userName);
    }

    public interface IJTXUser
    {
        string UserName { get; }
        string FullName { get; set; }
        string Email { get; set; }
    }

    public interface IJTXActivityType
    {
        string Name { get; }
        string Message { get; }
    }

    public interface IJTXNotificationConfiguration
    {
        IJTXNotificationTypeSet NotificationTypes { get; }
    }

    public interface IJTXNotificationTypeSet
    {
        int Count { get; }
        IJTXNotificationType this[int index] { get; }
    }

    public interface IJTXNotificationType
    {
        string Type { get; }
        string SubjectTemplate { get; }
        string[] Subscribers { get; }
        void Subscribe(string email);
        void UnSubscribe(string email);
        void Store();
    }

    public interface IJTXSpatialNotificationManager
    {
        IJTXChangeRuleSet ChangeRules { get; }
    }

    public interface IJTXChangeRuleSet
    {
        int Count { get; }
        IJTXChangeRule this[int index] { get; }
    }

    public interface IJTXChangeRule
    {
        string Name { get; }
        string Description { get; }
        object Notifier { get; }
        void Store();
    }

    public interface IJTXEmailSpatialNotifier
    {
        IStringArray Subscribers { get; }
    }

    public interface IJTXTransactionManager
    {
        IJTXTransactionSet GetLoggedTransactions(IQueryFilter filter);
    }

    public interface IJTXTransactionSet
    {
        string XML { get; }
        IJTXTransaction Next();
    }

    public interface IJTXTransaction
    {
        int ID { get; }
        string XML { get; }
    }

    public interface IJTXXMLStreamWriter
    {
        void AddJTXObject(string name, object value);
        string XML { get; }
    }
}
