/*
 * Defines the payload of each message kind as a plain class of public get/set properties on top of
 * the inherited Metadata. XmlSerializer writes each property as a child element named after it, in
 * declaration order. Renaming or reordering a property therefore changes the XML that the decoding
 * side must match. Array properties become a wrapper element with one child per entry, byte[]
 * properties travel as base64 text, and null references are left out of the XML.
 */
namespace Aspen.ixreRio.Message
{
    // The message classes of the bus. Each one travels as an AspenMessage, so each is also
    // listed in the XmlInclude attributes on that class.
    public class ApplicationStatusMessage : AspenMessage
    {
        public Heartbeat Heartbeat { get; set; }
        public HealthCode HealthCode { get; set; }
        public string statusMessage { get; set; }
        public string ApplicationType { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string serviceAddress { get; set; }
        public string exchange { get; set; }
        public string route { get; set; }
    }
    /// <summary>
    /// Has the same shape as ApplicationStatusMessage, with ServiceType in place of
    /// ApplicationType. Because they are separate classes, the xsi:type, not a field, tells a
    /// service report from an application report.
    /// </summary>
    public class ServiceStatusMessage : AspenMessage
    {
        public Heartbeat Heartbeat { get; set; }
        public HealthCode HealthCode { get; set; }
        public string statusMessage { get; set; }
        public string ServiceType { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string serviceAddress { get; set; }
        public string exchange { get; set; }
        public string route { get; set; }
    }
    /// <summary>
    /// uptime is text, not a TimeSpan. The tests expect hh:mm:ss for short spans and leading y, m
    /// and d counts for longer ones. boundTo carries the same value as Metadata.resourceID.
    /// </summary>
    public class ClientStatusMessage : AspenMessage
    {
        public Heartbeat Heartbeat { get; set; }
        public HealthCode HealthCode { get; set; }
        public string boundTo { get; set; }
        public string clientReplyExchange { get; set; }
        public string clientReplyRoute { get; set; }
        public string uptime { get; set; }
    }
    /// <summary>
    /// componentVersion and resourceVersion are free strings such as "1.0", so no version parsing
    /// happens here. The builder puts boundTo into Metadata.resourceID as well.
    /// </summary>
    public class ComponentStatusMessage : AspenMessage
    {
        public Heartbeat Heartbeat { get; set; }
        public HealthCode HealthCode { get; set; }
        public string statusMessage { get; set; }
        public string ResourceType { get; set; }
        public ResourceAllocationStatus ResourceAllocationStatus { get; set; }
        public string boundTo { get; set; }
        public string clientReplyExchange { get; set; }
        public string clientReplyRoute { get; set; }
        public string componentVersion { get; set; }
        public string resourceVersion { get; set; }
    }
    /// <summary>
    /// Carries only the heartbeat. The tests show the sender identified through
    /// Metadata.resourceID.
    /// </summary>
    public class HeartbeatMessage : AspenMessage
    {
        public Heartbeat Heartbeat { get; set; }
    }
    public class ErrorMessage : AspenMessage
    {
        public string requestId { get; set; }
        public string requestType { get; set; }
        public string errorMessage { get; set; }
    }
    /// <summary>
    /// One array holds reports of different StatusReport subclasses. The XmlInclude list on
    /// StatusReport lets each entry keep its own class through a round trip.
    /// </summary>
    public class StatusMessage : AspenMessage
    {
        public StatusReport[] StatusReport { get; set; }
    }
    /// <summary>
    /// The builder turns a null list into an empty array, so readers get no null here from it.
    /// </summary>
    public class RequestStatusMessage : AspenMessage
    {
        public StatusReportType[] StatusReportType { get; set; }
    }
    public class FileStatusMessage : AspenMessage
    {
        public string FileName { get; set; }
        public ProcessIndicator ProcessIndicator { get; set; }
        public string StatusMessage { get; set; }
        public FileActionType FileActionType { get; set; }
        public UserInformation FileOwner { get; set; }
        public UserInformation[] SharedUsers { get; set; }
    }
    /// <summary>
    /// Carries a whole model file inline as base64 text, and the tests show it stamped LOAD.
    /// LoadURIMessage carries only a location string instead.
    /// </summary>
    public class LoadDataMessage : AspenMessage
    {
        public byte[] modelData { get; set; }
        public string modelFileName { get; set; }
    }
    public class LoadURIMessage : AspenMessage
    {
        public string URI { get; set; }
    }
    /// <summary>
    /// Has no body of its own: the xsi:type and the Metadata header are the whole message, and the
    /// same holds for the other empty classes below.
    /// </summary>
    public class RequestAvailableResourcesMessage : AspenMessage { }
    public class RequestResourceBroadcastLocationMessage : AspenMessage { }
    public class AvailableResourcesMessage : AspenMessage
    {
        public AvailableResource[] resource { get; set; }
    }
    public class ResourceStatusBroadcastLocationMessage : AspenMessage
    {
        public string exchange { get; set; }
        public string route { get; set; }
    }
    public class ResourceResendStateRequestMessage : AspenMessage { }
    public class RequestResourceAvailableMessage : AspenMessage
    {
        public string ResourceType { get; set; }
    }
    public class ResourceAvailableMessage : AspenMessage
    {
        public string ResourceType { get; set; }
        public bool available { get; set; }
    }
    /// <summary>
    /// ResourceType names the kind of resource wanted, the same string used in the availability
    /// messages above.
    /// </summary>
    public class ResourceBindMessage : AspenMessage
    {
        public string ResourceType { get; set; }
    }
    public class ResourceBindResponseMessage : AspenMessage
    {
        /// <summary>
        /// An enum property left unset holds its zero member, so a response built without a code
        /// reads as SUCCESS.
        /// </summary>
        public BindResponseCode BindResponseCode { get; set; }
        public string statusMessage { get; set; }
    }
    public class ResourceUnBindMessage : AspenMessage { }
    /// <summary>
    /// Serves both DATA and SET_DATA: the tests build this same class through two builders, so only
    /// Metadata.MessageType tells the two apart.
    /// </summary>
    public class DataMessage : AspenMessage
    {
        public DataItem[] DataItem { get; set; }
    }
    /// <summary>
    /// Each DataItemRequest names a variable and path to look up. The builders accept trailing
    /// optional fields, and those left null are omitted.
    /// </summary>
    public class DataRequestMessage : AspenMessage
    {
        public DataItemRequest[] DataItemRequest { get; set; }
    }
    public class SummaryDataRequestMessage : AspenMessage
    {
        public SummaryDataRequest[] SummaryDataRequest { get; set; }
    }
    public class RunMessage : AspenMessage { }
    public class StopMessage : AspenMessage
    {
        public string StopRequest { get; set; }
    }
    public class ResetMessage : AspenMessage
    {
        public string ResetRequest { get; set; }
    }
    /// <summary>
    /// The builder uses Update when no command is given. FileMetadata may be null and is then left
    /// out of the XML.
    /// </summary>
    public class ExtractFileMessage : AspenMessage
    {
        public string FileName { get; set; }
        public CommandType Command { get; set; }
        public FileMetadata FileMetadata { get; set; }
    }
    public class ExtractResultMessage : AspenMessage
    {
        public ContentType ContentType { get; set; }
        public string Uri { get; set; }
    }
    /// <summary>
    /// scanFrequency is a plain int. The builder fills fileName with an empty string when none is
    /// given, and the tests stamp it SEARCH_SCAN_ASSISTANCE.
    /// </summary>
    public class AddScanFileJobMessage : AspenMessage
    {
        public string folder { get; set; }
        public fileType fileType { get; set; }
        public int scanFrequency { get; set; }
        public string fileName { get; set; }
    }
    /// <summary>
    /// The job can be built from parts or parsed from job XML text by the utility before it is
    /// wrapped here.
    /// </summary>
    public class AddJobMessage : AspenMessage
    {
        public job job { get; set; }
    }
    public class LookupMessage : AspenMessage
    {
        public LookupType LookupType { get; set; }
        public string name { get; set; }
    }
    public class LookupResultMessage : AspenMessage
    {
        public LookupType LookupType { get; set; }
        public LookupResult[] LookupResult { get; set; }
    }
    public class UserSessionTerminatedMessage : AspenMessage
    {
        public string ChannelID { get; set; }
        public string ConnectionID { get; set; }
        public TerminationType TerminationType { get; set; }
    }
    /// <summary>
    /// JsonMessage holds raw JSON as escaped text inside the XML. getJsonFromMessage returns it,
    /// and jsonToMessage also copies ChannelID and ConnectionID out of it.
    /// </summary>
    public class WebsocketMessage : AspenMessage
    {
        public string ChannelID { get; set; }
        public string ConnectionID { get; set; }
        public string JsonMessage { get; set; }
        public string UserID { get; set; }
    }
    /// <summary>
    /// Username appears both here and on each AlertItem; the tests set both to the same user.
    /// </summary>
    public class AlertMessage : AspenMessage
    {
        public AlertActionType AlertActionType { get; set; }
        public AlertType AlertType { get; set; }
        public AlertItem[] AlertItems { get; set; }
        public string Username { get; set; }
    }
    public class SolrCheckModelAccessMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public UserInformation[] User { get; set; }
        public string ModelDeltaData { get; set; }
    }
    /// <summary>
    /// Identifier is also copied into Metadata.resourceID by the builder. IsDownloadable is true
    /// unless told otherwise, and a null FileContent is omitted.
    /// </summary>
    public class IngestionRequestMessage : AspenMessage
    {
        public string Identifier { get; set; }
        public string FileName { get; set; }
        public string MailContent { get; set; }
        public UserInformation FileOwner { get; set; }
        public UserInformation[] SharedUsers { get; set; }
        public string[] AclInformation { get; set; }
        public byte[] FileContent { get; set; }
        public bool IsDownloadable { get; set; }
    }
    public class DeleteFileMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public string FileName { get; set; }
        public string Owner { get; set; }
    }
    public class FileStatusRequestMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public string FileName { get; set; }
        public string FileOwner { get; set; }
    }
    /// <summary>
    /// The builder leaves Username null when given an empty string, so no Username element is
    /// written. The session argument goes into Metadata.resourceID.
    /// </summary>
    public class GetSharedDataMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public string Username { get; set; }
    }
    public class GetSharedDataResultsMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public string FileName { get; set; }
        public string StatusMessage { get; set; }
        public byte[] FileContent { get; set; }
        public GetSharedDataStatusIndicator GetSharedDataStatusIndicator { get; set; }
    }
    public class RequestAccessMessage : AspenMessage
    {
        public string Author { get; set; }
    }
    public class RequestAccessResultMessage : AspenMessage
    {
        public bool Result { get; set; }
    }
    public class ValidateUserMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public string[] Term { get; set; }
        public string ModelDeltaData { get; set; }
        public string CorrelationID { get; set; }
    }
    public class ValidateUserResultMessage : AspenMessage
    {
        public string FileIdentifier { get; set; }
        public UserInformation[] Result { get; set; }
        public string ModelDeltaData { get; set; }
        public string CorrelationID { get; set; }
    }
    /// <summary>
    /// The dictionaries the builder receives are flattened into KeyAndValuePair arrays, since
    /// XmlSerializer cannot write IDictionary members. WebAppESBConfiguration is null unless the
    /// message registers a web app.
    /// </summary>
    public class ApplicationRegistrationMessage : AspenMessage
    {
        public RegistrationType RegistrationType { get; set; }
        public string title { get; set; }
        public string appURL { get; set; }
        public bool isWebApp { get; set; }
        public WebAppESBConfiguration WebAppESBConfiguration { get; set; }
        public KeyAndValuePair[] svgIcons { get; set; }
        public KeyAndValuePair[] otherConfigs { get; set; }
        public KeyAndValuePair[] userRoles { get; set; }
    }
    /// <summary>
    /// This class and QueryUserResults lack the Message suffix, but the xsi:type uses the class
    /// name as it stands, so renaming them changes the wire format.
    /// </summary>
    public class QueryUserRequest : AspenMessage
    {
        public string Term { get; set; }
        public string Field { get; set; }
    }
    public class QueryUserResults : AspenMessage
    {
        public string Term { get; set; }
        public string Field { get; set; }
        public UserInformation[] Results { get; set; }
    }
    /// <summary>
    /// Attachments travel inside the message as base64 data. CC may be an empty string, which
    /// round-trips as empty.
    /// </summary>
    public class MailMessage : AspenMessage
    {
        public bool IsBodyHtml { get; set; }
        public string ReplyTo { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string From { get; set; }
        public string CC { get; set; }
        public string Body { get; set; }
        public MailAttachment[] Attachments { get; set; }
    }
    public class SearchRequestMessage : AspenMessage
    {
        public string QueryString { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
    }
    public class SearchResultMessage : AspenMessage
    {
        public string Data { get; set; }
        public string Host { get; set; }
    }
    /// <summary>
    /// Asks for a profile by account name; the result class below answers with admin flag, display
    /// name, email and roles.
    /// </summary>
    public class GetUserProfileByAccount : AspenMessage
    {
        public string Account { get; set; }
    }
    public class GetUserProfileByAccountResult : AspenMessage
    {
        public bool IsAdmin { get; set; }
        public string Account { get; set; }
        public string DisplayName { get; set; }
        public string UserEmail { get; set; }
        public string[] Roles { get; set; }
    }
}
