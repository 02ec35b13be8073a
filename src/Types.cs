/*
 * Declares the root message type with its serializer registrations, the shared Metadata header,
 * the nested value types the messages carry, and the enums their fields use. XmlInclude on
 * AspenMessage and on StatusReport tells XmlSerializer which derived classes may stand where an
 * abstract type is declared; that is how a decoded element regains its class from xsi:type.
 * AspenMessageExtension, and the XmlAnyElement arrays on task and primaryTask, keep elements that
 * no property matches. Enum values travel by member name, so renaming a member changes the XML,
 * while reordering members changes the value an unset field takes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Aspen.ixreRio.Message
{
    /// <summary>
    /// The root of every message. The encoding and decoding serializers are made for this type,
    /// so each message class must be listed here to be written or read.
    /// </summary>
    [XmlInclude(typeof(AspenMessageExtension))]
    [XmlInclude(typeof(ApplicationStatusMessage))]
    [XmlInclude(typeof(ServiceStatusMessage))]
    [XmlInclude(typeof(ClientStatusMessage))]
    [XmlInclude(typeof(ComponentStatusMessage))]
    [XmlInclude(typeof(HeartbeatMessage))]
    [XmlInclude(typeof(ErrorMessage))]
    [XmlInclude(typeof(StatusMessage))]
    [XmlInclude(typeof(RequestStatusMessage))]
    [XmlInclude(typeof(FileStatusMessage))]
    [XmlInclude(typeof(LoadDataMessage))]
    [XmlInclude(typeof(LoadURIMessage))]
    [XmlInclude(typeof(RequestAvailableResourcesMessage))]
    [XmlInclude(typeof(RequestResourceBroadcastLocationMessage))]
    [XmlInclude(typeof(AvailableResourcesMessage))]
    [XmlInclude(typeof(ResourceStatusBroadcastLocationMessage))]
    [XmlInclude(typeof(ResourceResendStateRequestMessage))]
    [XmlInclude(typeof(RequestResourceAvailableMessage))]
    [XmlInclude(typeof(ResourceAvailableMessage))]
    [XmlInclude(typeof(ResourceBindMessage))]
    [XmlInclude(typeof(ResourceBindResponseMessage))]
    [XmlInclude(typeof(ResourceUnBindMessage))]
    [XmlInclude(typeof(DataMessage))]
    [XmlInclude(typeof(DataRequestMessage))]
    [XmlInclude(typeof(SummaryDataRequestMessage))]
    [XmlInclude(typeof(RunMessage))]
    [XmlInclude(typeof(StopMessage))]
    [XmlInclude(typeof(ResetMessage))]
    [XmlInclude(typeof(ExtractFileMessage))]
    [XmlInclude(typeof(ExtractResultMessage))]
    [XmlInclude(typeof(AddScanFileJobMessage))]
    [XmlInclude(typeof(AddJobMessage))]
    [XmlInclude(typeof(LookupMessage))]
    [XmlInclude(typeof(LookupResultMessage))]
    [XmlInclude(typeof(UserSessionTerminatedMessage))]
    [XmlInclude(typeof(WebsocketMessage))]
    [XmlInclude(typeof(AlertMessage))]
    [XmlInclude(typeof(SolrCheckModelAccessMessage))]
    [XmlInclude(typeof(IngestionRequestMessage))]
    [XmlInclude(typeof(DeleteFileMessage))]
    [XmlInclude(typeof(FileStatusRequestMessage))]
    [XmlInclude(typeof(GetSharedDataMessage))]
    [XmlInclude(typeof(GetSharedDataResultsMessage))]
    [XmlInclude(typeof(RequestAccessMessage))]
    [XmlInclude(typeof(RequestAccessResultMessage))]
    [XmlInclude(typeof(ValidateUserMessage))]
    [XmlInclude(typeof(ValidateUserResultMessage))]
    [XmlInclude(typeof(ApplicationRegistrationMessage))]
    [XmlInclude(typeof(QueryUserRequest))]
    [XmlInclude(typeof(QueryUserResults))]
    [XmlInclude(typeof(MailMessage))]
    [XmlInclude(typeof(SearchRequestMessage))]
    [XmlInclude(typeof(SearchResultMessage))]
    [XmlInclude(typeof(GetUserProfileByAccount))]
    [XmlInclude(typeof(GetUserProfileByAccountResult))]
    public abstract class AspenMessage
    {
        // Every message carries this header. The tests show source taken from the MessageUtility
        // constructor argument, and messageID built from source plus a per-instance counter
        // starting at 0 (svc0, then svc1).
        public Metadata Metadata { get; set; }
    }
    /// <summary>
    /// A message whose class the serializer does not know: the metadata and every other child
    /// element as it came.
    /// </summary>
    public class AspenMessageExtension : AspenMessage
    {
        /// <summary>
        /// The tests show a StopMessage relabelled with an unknown xsi:type decoding into this
        /// class: Metadata still fills, and StopRequest arrives as the single element here.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }
    /// <summary>
    /// MessageType is a string, not the MessageType enum, so a value outside that enum still
    /// decodes.
    /// </summary>
    public class Metadata
    {
        public string MessageType { get; set; }
        /// <summary>
        /// Serialized as xs:dateTime text; the DateTime Kind decides whether a Z, an offset or
        /// neither is written.
        /// </summary>
        public DateTime messageTime { get; set; }
        public string messageID { get; set; }
        public string source { get; set; }
        public string resourceID { get; set; }
    }
    /// <summary>
    /// All three ints are always written, zeros included.
    /// </summary>
    public class Heartbeat
    {
        public int hours { get; set; }
        public int minutes { get; set; }
        public int seconds { get; set; }
    }
    /// <summary>
    /// Without these includes the serializer would refuse to write a derived report inside
    /// StatusMessage.StatusReport.
    /// </summary>
    [XmlInclude(typeof(ResourceLog))]
    [XmlInclude(typeof(InstanceLog))]
    [XmlInclude(typeof(ResourceStatusReport))]
    [XmlInclude(typeof(InstanceStatusReport))]
    public abstract class StatusReport
    {
        /// <summary>
        /// The builders set this to match the class, for example INSTANCE_LOG for an InstanceLog,
        /// so it repeats what xsi:type already says.
        /// </summary>
        public StatusReportType reportType { get; set; }
    }
    public class ResourceLog : StatusReport
    {
        /// <summary>
        /// The log builders turn a null list into an empty array.
        /// </summary>
        public string[] logEntry { get; set; }
    }
    public class InstanceLog : StatusReport
    {
        public string[] logEntry { get; set; }
    }
    public class ResourceStatusReport : StatusReport
    {
        public ResourceAllocationStatus ResourceAllocationStatus { get; set; }
        public HealthCode HealthCode { get; set; }
        public string ResourceType { get; set; }
        public string statusMessage { get; set; }
    }
    public class InstanceStatusReport : StatusReport
    {
        public ResourceAllocationStatus ResourceAllocationStatus { get; set; }
        public string InstanceStatus { get; set; }
        public InstanceRunState InstanceRunState { get; set; }
        public ActivationState ActivationState { get; set; }
        public string ResourceType { get; set; }
        public string statusMessage { get; set; }
        public StatusIndicator StatusIndicator { get; set; }
    }
    /// <summary>
    /// Every string field is optional: a null one is omitted and decodes as null. The two bools are
    /// always written and decode as false when absent.
    /// </summary>
    public class DataItem
    {
        public string variableId { get; set; }
        public string objectId { get; set; }
        public string propertyPath { get; set; }
        public string objectType { get; set; }
        public string objectClass { get; set; }
        public string hierarchy { get; set; }
        public string units { get; set; }
        /// <summary>
        /// value is text, so "42.5" travels exactly as given, and no number format is applied here.
        /// </summary>
        public string value { get; set; }
        public string validUnitsOfMeasure { get; set; }
        public string displayName { get; set; }
        public string basis { get; set; }
        public bool canWrite { get; set; }
        public bool isValidPath { get; set; }
    }
    public class DataItemRequest
    {
        public string variableId { get; set; }
        public string objectId { get; set; }
        public string propertyPath { get; set; }
        public string objectType { get; set; }
        public string hierarchy { get; set; }
        public string units { get; set; }
        public string displayName { get; set; }
    }
    public class SummaryDataRequest
    {
        public string objectId { get; set; }
        public string objectType { get; set; }
        public string hierarchy { get; set; }
    }
    /// <summary>
    /// ACL and NACL are string arrays of group names. FileContent travels as base64, and
    /// SharedOwner, even empty, still writes an element.
    /// </summary>
    public class FileMetadata
    {
        public string[] ACL { get; set; }
        public string[] NACL { get; set; }
        public UserInformation[] SharedUsers { get; set; }
        public UserInformation SharedOwner { get; set; }
        public string FileIdentifier { get; set; }
        public byte[] FileContent { get; set; }
    }
    /// <summary>
    /// Has no members, so each instance writes an empty element. A round trip preserves only how
    /// many there are, which is all the tests check; AvailableResource below behaves the same way.
    /// </summary>
    public class UserInformation { }
    public class AvailableResource { }
    public class LookupResult
    {
        public string name { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string serviceAddress { get; set; }
        public string exchange { get; set; }
        public string route { get; set; }
    }
    public class AlertItem
    {
        public string Username { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string App { get; set; }
        public string AlertID { get; set; }
        public string AppArguments { get; set; }
        public string IndicatorIcon { get; set; }
        public bool IsAcknowledged { get; set; }
        /// <summary>
        /// The property is named like its type; its element is DateTime, and an Unspecified-kind
        /// value reads back equal.
        /// </summary>
        public DateTime DateTime { get; set; }
    }
    public class MailAttachment
    {
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public string ContentID { get; set; }
    }
    public class KeyAndValuePair
    {
        public string key { get; set; }
        public string value { get; set; }
    }
    /// <summary>
    /// The hb fields flatten a heartbeat into three ints. The registration builder fills statusURL
    /// from the configurations and falls back to appURL when that entry is empty.
    /// </summary>
    public class WebAppESBConfiguration
    {
        public string applicationType { get; set; }
        public int hbHours { get; set; }
        public int hbMinutes { get; set; }
        public int hbSeconds { get; set; }
        public string statusURL { get; set; }
    }
    /// <summary>
    /// The lowercase class and property names are the element names, so XML handed to createJob
    /// must use job, jobname, primaryTask, tasks and schedule exactly. The tests show a task root
    /// throwing InvalidOperationException.
    /// </summary>
    public class job
    {
        public string jobname { get; set; }
        public primaryTask primaryTask { get; set; }
        public task[] tasks { get; set; }
        public schedule schedule { get; set; }
    }
    public class task
    {
        public string id { get; set; }
        public string classname { get; set; }
        /// <summary>
        /// Collects every child element with no matching property, in order, such as task arguments
        /// of any name.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }
    public class primaryTask
    {
        public string id { get; set; }
        public string classname { get; set; }
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }
    public class schedule
    {
        public scheduleType scheduleType { get; set; }
        public periodType period { get; set; }
        /// <summary>
        /// XmlSerializer writes period only while this flag is true and sets it when it reads a
        /// period element. A schedule without period decodes with the flag false and period at its
        /// zero value, seconds.
        /// </summary>
        [XmlIgnore]
        public bool periodSpecified { get; set; }
        public string periodInterval { get; set; }
        public string startTime { get; set; }
        public string cronExpression { get; set; }
    }
    /// <summary>
    /// The tests compare Metadata.MessageType against strings such as DATA, SET_DATA, LOAD and
    /// WEBSOCKET, which are names in this list.
    /// </summary>
    public enum MessageType
    {
        APPLICATION_STATUS,
        ERROR_MESSAGE,
        CLIENT_STATUS,
        COMPONENT_STATUS,
        HEARTBEAT,
        STATUS,
        REQUEST_STATUS,
        SERVICE_STATUS,
        FILE_STATUS,
        LOAD,
        REQUEST_AVAILABLE_RESOURCES,
        REQUEST_RESOURCE_STATUS_BROADCAST_LOCATION,
        AVAILABLE_RESOURCES,
        RESOURCE_STATUS_BROADCAST_LOCATION,
        RESOURCE_RESEND_STATE_REQUEST,
        REQUEST_RESOURCE_AVAILABLE,
        RESOURCE_AVAILABLE,
        RESOURCE_BIND,
        RESOURCE_BIND_RESPONSE,
        RESOURCE_UNBIND,
        DATA,
        GET_DATA,
        SET_DATA,
        GET_SUMMARY_DATA,
        RUN,
        STOP,
        RESET,
        EXTRACT,
        EXTRACTRESULT,
        SEARCH_SCAN_ASSISTANCE,
        SCHEDULE_MANAGER_ADD_JOB,
        LOOKUP,
        LOOKUP_RESULT,
        USER_SESSION_TERMINATED,
        WEBSOCKET,
        ALERT,
        SOLR_CHECK_MODEL_ACCESS,
        INGESTION_REQUEST,
        DELETE_FILE,
        FILE_STATUS_REQUEST,
        GET_SHARED_DATA,
        GET_SHARED_DATA_RESULTS,
        REQUEST_ACCESS,
        REQUEST_ACCESS_RESULT,
        VALIDATE_USER,
        VALIDATE_USER_RESULT,
        APPLICATION_REGISTRATION,
        QUERY_USER,
        QUERY_USER_RESULT,
        MAIL_MESSAGE,
        SEARCH_QUERY_REQUEST,
        GET_USER_PROFILE_BY_ACCOUNT
    }
    public enum StatusReportType
    {
        RESOURCE,
        RESOURCE_LOG,
        INSTANCE,
        INSTANCE_LOG
    }
    /// <summary>
    /// GOOD is the zero member, so a HealthCode left unset reads as GOOD.
    /// </summary>
    public enum HealthCode
    {
        GOOD,
        UNAVAILABLE
    }
    public enum ResourceAllocationStatus
    {
        AVAILABLE,
        BOUND,
        UNAVAILABLE
    }
    public enum CommandType
    {
        Add,
        Update,
        Delete
    }
    public enum AlertActionType
    {
        Add,
        Delete,
        Monitor
    }
    public enum AlertType
    {
        Annunciator,
        Notification
    }
    public enum ConnectionType
    {
        AMQP,
        HTTP
    }
    public enum LookupType
    {
        SERVICE,
        APPLICATION
    }
    /// <summary>
    /// Lowercase names are the XML text as well, so job XML must say cron, not Cron.
    /// </summary>
    public enum scheduleType
    {
        once,
        periodic,
        cron
    }
    public enum periodType
    {
        seconds,
        minutes,
        hours,
        days
    }
    public enum ActivationState
    {
        ACTIVE,
        INACTIVE
    }
    public enum InstanceRunState
    {
        RUNNING,
        STOPPED
    }
    public enum StatusIndicator
    {
        GOOD,
        BAD
    }
    public enum ProcessIndicator
    {
        SUCCESS,
        FAILURE
    }
    public enum BindResponseCode
    {
        SUCCESS,
        FAILURE
    }
    public enum GetSharedDataStatusIndicator
    {
        SUCCESS,
        FAILURE
    }
    public enum FileActionType
    {
        ADD,
        UPDATE,
        DELETE
    }
    public enum ContentType
    {
        XML,
        JSON
    }
    public enum fileType
    {
        model,
        document
    }
    public enum TerminationType
    {
        LOGOUT,
        TIMEOUT
    }
    public enum RegistrationType
    {
        REGISTER,
        UNREGISTER
    }
}
