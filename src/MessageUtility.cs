/*
 * Builds the message objects that components exchange, and turns messages into XML text or UTF-8
 * bytes and back. The message builders fill one message class and call createMetadata, which takes
 * the next value of a per-instance counter for the message ID. Helper builders such as
 * createDataItem, createTask or createAlertItem return parts without Metadata, and callers place
 * those parts into messages. Decoding first tries the XmlSerializer and, if that throws, falls
 * back to xmlDocDecode, which keeps the Metadata and holds the other child elements as raw XML.
 * The construction time is kept so client status messages can report uptime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Aspen.ixreRio.Message
{
    /// <summary>
    /// Every Metadata an instance stamps depends on its mutable message counter, so message IDs are
    /// unique only within one instance: two instances built with the same source both start at 0
    /// and can issue the same ID.
    /// </summary>
    public class MessageUtility
    {
        /// <summary>
        /// Used only by encode, with AspenMessage as the root type.
        /// </summary>
        private XmlSerializer encodingSerializer;
        /// <summary>
        /// Used only by decode(string); it is a separate instance from encodingSerializer, although
        /// both are built for AspenMessage.
        /// </summary>
        private XmlSerializer decodingSerializer;
        /// <summary>
        /// Used only by createJob(string) to turn job XML into a job object.
        /// </summary>
        private XmlSerializer jobSerializer;
        /// <summary>
        /// Next number appended to source in createMetadata; it starts at 0 and goes up by one for
        /// every Metadata created, whichever message asks for it.
        /// </summary>
        private int messageCounter;
        private string source;
        /// <summary>
        /// Captured once in the constructor with DateTime.Now; createClientStatusMessage subtracts
        /// it from the message time to report uptime.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// The three serializers are built here once and reused by every later encode,
        /// decode(string) and createJob(string) call; source and the start time stay fixed for the
        /// life of the instance.
        /// </summary>
        public MessageUtility(string source)
        {
            encodingSerializer = new XmlSerializer(typeof(AspenMessage));
            decodingSerializer = new XmlSerializer(typeof(AspenMessage));
            jobSerializer = new XmlSerializer(typeof(job));
            this.source = source;
            startTime = DateTime.Now;
        }

        /// <summary>
        /// Stamps a message header. MessageType is the enum name the caller passes as text, and
        /// messageTime is the local time now. resourceID is copied as given, so depending on the
        /// message callers pass a binding ID, an identifier, a session key, an empty string or
        /// null.
        /// </summary>
        public Metadata createMetadata(string messageType, string resourceID)
        {
            Metadata metadata = new Metadata();
            metadata.MessageType = messageType;
            metadata.messageTime = DateTime.Now;
            // The ID is the source text followed by the current counter; for example, source "svc"
            // with counter 0 gives "svc0", and the next call gives "svc1".
            metadata.messageID = source + messageCounter;
            metadata.source = source;
            metadata.resourceID = resourceID;           

            // Raised only after the ID is built, so the first ID of an instance ends in 0.
            messageCounter++;

            return metadata;
        }
        /// <summary>
        /// Application status names no resource, so its Metadata resourceID is the empty string;
        /// the other arguments are copied onto the message unchanged.
        /// </summary>
        public AspenMessage createApplicationStatusMessage(HealthCode statusCode, string statusMessage, string applicationType, ConnectionType connectionType, string serviceAddress, string exchange, string route, int hours, int minutes, int seconds)
        {
            ApplicationStatusMessage msg = new ApplicationStatusMessage();
            msg.Metadata = createMetadata(MessageType.APPLICATION_STATUS.ToString(),"");
            // The heartbeat values are stored as given, with no range check or carry: 0 hours, 0
            // minutes and 90 seconds stays 90 seconds rather than becoming 1 minute 30.
            Heartbeat heartbeat = new Heartbeat();
            heartbeat.hours = hours;
            heartbeat.minutes = minutes;
            heartbeat.seconds = seconds;
            msg.Heartbeat = heartbeat;
            msg.HealthCode = statusCode;
            msg.statusMessage = statusMessage;
            msg.ApplicationType = applicationType;
            msg.ConnectionType = connectionType;
            msg.serviceAddress = serviceAddress;
            msg.exchange = exchange;
            msg.route = route;
            return msg;
        }
        /// <summary>
        /// The failed request is named through requestId and requestType in the body, while the
        /// Metadata resourceID is left empty.
        /// </summary>
        public AspenMessage createErrorMessage(string requestId, string requestType, string errorMessage)
        {
            ErrorMessage msg = new ErrorMessage();
            msg.Metadata = createMetadata(MessageType.ERROR_MESSAGE.ToString(), "");
            msg.requestId = requestId;
            msg.requestType = requestType;
            msg.errorMessage = errorMessage;
            return msg;
        }
        /// <summary>
        /// Returns a report body, not a stamped message: no Metadata is made, so the counter does
        /// not advance.
        /// </summary>
        public ResourceLog createResourceLog(List<string> entries)
        {
            ResourceLog resourceLog = new ResourceLog();
            resourceLog.reportType = StatusReportType.RESOURCE_LOG;
            // A null list becomes a zero-length array, so logEntry is never null; a non-null list
            // is copied by ToArray, so later changes to the list do not reach the report.
            if (entries != null)
            {
                resourceLog.logEntry = entries.ToArray();
            }
            else
            {
                resourceLog.logEntry = new string[0];
            }
            return resourceLog;
        }
        /// <summary>
        /// Like the log builders, this returns a report part without Metadata; adapterStatus is
        /// stored as ResourceAllocationStatus.
        /// </summary>
        public ResourceStatusReport createResourceStatusReport(ResourceAllocationStatus adapterStatus, HealthCode statusCode, string resourceType, string statusMessage)
        {
            ResourceStatusReport resourceStatus = new ResourceStatusReport();
            resourceStatus.reportType = StatusReportType.RESOURCE;
            resourceStatus.ResourceAllocationStatus = adapterStatus;
            resourceStatus.HealthCode = statusCode;
            resourceStatus.ResourceType = resourceType;
            resourceStatus.statusMessage = statusMessage;

            return resourceStatus;
        }
        /// <summary>
        /// boundTo is used twice, as the Metadata resourceID and as the message's own boundTo
        /// field.
        /// </summary>
        public AspenMessage createClientStatusMessage(HealthCode statusCode, string boundTo, string clientReplyExchange, string clientReplyRoute, int hours, int minutes, int seconds)
        {
            ClientStatusMessage msg = new ClientStatusMessage();
            msg.Metadata = createMetadata(MessageType.CLIENT_STATUS.ToString(),boundTo);
            Heartbeat heartbeat = new Heartbeat();
            heartbeat.hours = hours;
            heartbeat.minutes = minutes;
            heartbeat.seconds = seconds;

            msg.Heartbeat = heartbeat;
            msg.HealthCode = statusCode;
            msg.boundTo = boundTo;
            msg.clientReplyExchange = clientReplyExchange;
            msg.clientReplyRoute = clientReplyRoute;
            // Uptime is measured to the same timestamp stamped in Metadata, so this line must come
            // after createMetadata. For example, a utility built at 08:00:00 that sends at
            // 09:30:15 the same day reports "01:30:15".
            msg.uptime = calculateUptime(msg.Metadata.messageTime - startTime);
            return msg;
        }
        /// <summary>
        /// Combines a component's status fields with its resource details and versions, and boundTo
        /// again doubles as the Metadata resourceID; unlike createClientStatusMessage, no uptime is
        /// set here.
        /// </summary>
        public AspenMessage createComponentStatusMessage(HealthCode statusCode, string statusMessage, string resourceType, ResourceAllocationStatus adapterStatus, string boundTo, string clientReplyExchange, string clientReplyRoute, string componentVersion, string resourceVersion, int hours, int minutes, int seconds)
        {
            ComponentStatusMessage msg = new ComponentStatusMessage();
            msg.Metadata = createMetadata(MessageType.COMPONENT_STATUS.ToString(),boundTo);
            Heartbeat heartbeat = new Heartbeat();
            heartbeat.hours = hours;
            heartbeat.minutes = minutes;
            heartbeat.seconds = seconds;
            msg.Heartbeat = heartbeat;
            msg.HealthCode = statusCode;
            msg.statusMessage = statusMessage;
            msg.ResourceType = resourceType;
            msg.ResourceAllocationStatus = adapterStatus;
            msg.boundTo = boundTo;
            msg.clientReplyExchange = clientReplyExchange;
            msg.clientReplyRoute = clientReplyRoute;
            msg.componentVersion = componentVersion;
            msg.resourceVersion = resourceVersion;
            return msg;
        }
        /// <summary>
        /// The smallest heartbeat-bearing message: only Metadata, with boundTo as resourceID, and
        /// the interval values.
        /// </summary>
        public AspenMessage createHeartbeatMessage(string boundTo, int hours, int minutes, int seconds)
        {
            HeartbeatMessage msg = new HeartbeatMessage();
            msg.Metadata = createMetadata(MessageType.HEARTBEAT.ToString(), boundTo);
            Heartbeat heartbeat = new Heartbeat();
            heartbeat.hours = hours;
            heartbeat.minutes = minutes;
            heartbeat.seconds = seconds;
            msg.Heartbeat = heartbeat;
            return msg;
        }
        /// <summary>
        /// Follows the same null-to-empty and copy rules as createResourceLog but is tagged as an
        /// instance log; no Metadata is created.
        /// </summary>
        public InstanceLog createInstanceLog(List<string> entries)
        {
            InstanceLog instanceLog = new InstanceLog();
            instanceLog.reportType = StatusReportType.INSTANCE_LOG;
            if (entries != null)
            {
                instanceLog.logEntry = entries.ToArray();
            }
            else
            {
                instanceLog.logEntry = new string[0];
            }
            return instanceLog;
        }
        /// <summary>
        /// The argument names differ from the fields they fill: adapterState goes to
        /// ResourceAllocationStatus, instanceStatusCode to ActivationState, solverState to
        /// InstanceRunState and instanceCondition to StatusIndicator, while instanceStatus is the
        /// free-text InstanceStatus.
        /// </summary>
        public InstanceStatusReport createInstanceStatusReport(ResourceAllocationStatus adapterState, ActivationState instanceStatusCode, InstanceRunState solverState, string instanceStatus, string resourceType, string statusMessage, StatusIndicator instanceCondition)
        {
            InstanceStatusReport instanceReport = new InstanceStatusReport();
            instanceReport.reportType = StatusReportType.INSTANCE;
            instanceReport.ResourceAllocationStatus = adapterState;
            instanceReport.InstanceStatus = instanceStatus;
            instanceReport.InstanceRunState = solverState;
            instanceReport.ActivationState = instanceStatusCode;
            instanceReport.ResourceType = resourceType;
            instanceReport.statusMessage = statusMessage;
            instanceReport.StatusIndicator = instanceCondition;
            return instanceReport;
        }
        /// <summary>
        /// Builds a complete STATUS message holding exactly one resource report that marks the
        /// resource as unavailable. The unknown ID appears only in the report text, not in the
        /// Metadata, whose resourceID is empty.
        /// </summary>
        public AspenMessage createResourceNotAvailableErrorStatus(string resourceID)
        {
            StatusMessage msg = new StatusMessage();
            msg.Metadata = createMetadata(MessageType.STATUS.ToString(), "");
            StatusReport[] reports = new StatusReport[1];
            ResourceStatusReport stat = new ResourceStatusReport();
            stat.ResourceAllocationStatus = ResourceAllocationStatus.UNAVAILABLE;
            stat.HealthCode = HealthCode.UNAVAILABLE;
            stat.ResourceType = "UNKNOWN";
            // For resourceID "r7" the text is "No such resource (r7)."; a null ID concatenates as
            // empty, which gives "No such resource ()."
            stat.statusMessage = "No such resource (" + resourceID + ").";          
            stat.reportType = StatusReportType.RESOURCE;
            reports[0] = stat;    
            msg.StatusReport = reports;
            return msg;
        }
        /// <summary>
        /// Wraps report parts into one stamped message; a null list gives an empty report array,
        /// and a non-null list is copied.
        /// </summary>
        public AspenMessage createStatusMessage(List<StatusReport> reports)
        {
            StatusMessage msg = new StatusMessage();
            msg.Metadata = createMetadata(MessageType.STATUS.ToString(), "");
            if (reports != null)
            {
                msg.StatusReport = reports.ToArray();
            }
            else
            {
                msg.StatusReport = new StatusReport[0];
            }
            return msg;
        }
        /// <summary>
        /// Asks for the listed report kinds for one binding; the StatusReportType list follows the
        /// same null-to-empty and copy rule.
        /// </summary>
        public AspenMessage createRequestStatusMessage(string bindingID, List<StatusReportType> reports)
        {
            RequestStatusMessage msg = new RequestStatusMessage();          
            msg.Metadata = createMetadata(MessageType.REQUEST_STATUS.ToString(), bindingID);
            if (reports != null)
            {
                msg.StatusReportType = reports.ToArray();
            }
            else
            {
                msg.StatusReportType = new StatusReportType[0];
            }
            return msg;
        }
        /// <summary>
        /// Mirrors createApplicationStatusMessage field for field, with serviceType in place of
        /// applicationType and SERVICE_STATUS as the message type.
        /// </summary>
        public AspenMessage createServiceStatusMessage(HealthCode statusCode, string statusMessage, string serviceType, ConnectionType connectionType, string serviceAddress, string exchange, string route, int hours, int minutes, int seconds)
        {
            ServiceStatusMessage msg = new ServiceStatusMessage();
            msg.Metadata = createMetadata(MessageType.SERVICE_STATUS.ToString(),"");          
            Heartbeat heartbeat = new Heartbeat();
            heartbeat.hours = hours;
            heartbeat.minutes = minutes;
            heartbeat.seconds = seconds;
            msg.Heartbeat = heartbeat;
            msg.HealthCode = statusCode;
            msg.statusMessage = statusMessage;
            msg.ServiceType = serviceType;
            msg.ConnectionType = connectionType;
            msg.serviceAddress = serviceAddress;
            msg.exchange = exchange;
            msg.route = route;
            return msg;
        }

        /// <summary>
        /// identifier becomes the Metadata resourceID; the owner and the shared-user array are
        /// attached as given.
        /// </summary>
        public AspenMessage createFileStatusMessage(string fileName, UserInformation fileOwner, UserInformation[] sharedUsers, string identifier, ProcessIndicator processIndicator, string statusMessage, FileActionType type)
        {
            FileStatusMessage msg = new FileStatusMessage();
            msg.Metadata = createMetadata(MessageType.FILE_STATUS.ToString(),identifier);
            msg.FileName = fileName;
            msg.ProcessIndicator = processIndicator;
            msg.StatusMessage = statusMessage;
            msg.FileActionType = type;
            msg.FileOwner = fileOwner;
            msg.SharedUsers = sharedUsers;
            return msg;
        }


        /// <summary>
        /// Carries the model bytes inline. createLoadURIMessage uses the same LOAD message type but
        /// sends a file reference instead, so the two differ by class, not by MessageType.
        /// </summary>
        public AspenMessage createLoadDataMessage(string bindingID, byte[] modelData, string modelFileName)
        {
            LoadDataMessage msg = new LoadDataMessage();            
            msg.Metadata = createMetadata(MessageType.LOAD.ToString(), bindingID);
            msg.modelData = modelData;
            msg.modelFileName = modelFileName;
            return msg;
        }

        /// <summary>
        /// fileName is stored in the URI field unchanged.
        /// </summary>
        public AspenMessage createLoadURIMessage(string bindingID, string fileName)
        {
            LoadURIMessage msg = new LoadURIMessage();           
            msg.Metadata = createMetadata(MessageType.LOAD.ToString(), bindingID);
            msg.URI = fileName;
            return msg;
        }

        /// <summary>
        /// Carries nothing beyond Metadata, and its resourceID is empty.
        /// </summary>
        public AspenMessage createRequestAvailableResourcesMessage()
        {
            RequestAvailableResourcesMessage msg = new RequestAvailableResourcesMessage();          
            msg.Metadata = createMetadata(MessageType.REQUEST_AVAILABLE_RESOURCES.ToString(), "");
            return msg;
        }

        /// <summary>
        /// Also carries nothing but Metadata with an empty resourceID.
        /// </summary>
        public AspenMessage createRequestResourceBroadcastLocationMessage()
        {
            RequestResourceBroadcastLocationMessage msg = new RequestResourceBroadcastLocationMessage();
            msg.Metadata = createMetadata(MessageType.REQUEST_RESOURCE_STATUS_BROADCAST_LOCATION.ToString(), "");
            return msg;
        }
        /// <summary>
        /// The array argument is assigned, not copied, unlike the List arguments elsewhere, so
        /// later changes to the caller's array show up in the message.
        /// </summary>
        public AspenMessage createAvailableResourcesMessage(AvailableResource[] resources)
        {
            AvailableResourcesMessage msg = new AvailableResourcesMessage();
            msg.Metadata = createMetadata(MessageType.AVAILABLE_RESOURCES.ToString(), "");
            msg.resource = resources;
            return msg;
        }

        /// <summary>
        /// exchange and route are stored as given; no resource is named in Metadata.
        /// </summary>
        public AspenMessage createResourceStatusBroadcastLocationMessage(string exchange, string route)
        {
            ResourceStatusBroadcastLocationMessage msg = new ResourceStatusBroadcastLocationMessage();            
            msg.Metadata = createMetadata(MessageType.RESOURCE_STATUS_BROADCAST_LOCATION.ToString(), "");
            msg.exchange = exchange;
            msg.route = route;
            return msg;
        }

        /// <summary>
        /// Only Metadata is sent, and bindingID is its resourceID.
        /// </summary>
        public AspenMessage createResourceResendStateRequestMessage(string bindingID)
        {
            ResourceResendStateRequestMessage msg = new ResourceResendStateRequestMessage();         
            msg.Metadata = createMetadata(MessageType.RESOURCE_RESEND_STATE_REQUEST.ToString(), bindingID);
            return msg;
        }
        /// <summary>
        /// The resource type travels in the message body, while the Metadata resourceID stays
        /// empty.
        /// </summary>
        public AspenMessage createRequestResourceAvailableMessage(string resourceType)
        {
            RequestResourceAvailableMessage msg = new RequestResourceAvailableMessage();            
            msg.Metadata = createMetadata(MessageType.REQUEST_RESOURCE_AVAILABLE.ToString(), "");
            msg.ResourceType = resourceType;
            return msg;
        }

        /// <summary>
        /// Carries a type and a yes/no flag; the Metadata resourceID is empty.
        /// </summary>
        public AspenMessage createResourceAvailableMessage(string resourceType, bool available)
        {
            ResourceAvailableMessage msg = new ResourceAvailableMessage();
            msg.Metadata = createMetadata(MessageType.RESOURCE_AVAILABLE.ToString(), "");
            msg.ResourceType = resourceType;
            msg.available = available;
            return msg;
        }
        /// <summary>
        /// The Metadata resourceID is empty here, and only the wanted resource type is sent.
        /// </summary>
        public AspenMessage createResourceBindMessage(string resourceType)
        {
           
            ResourceBindMessage msg = new ResourceBindMessage();
            msg.Metadata = createMetadata(MessageType.RESOURCE_BIND.ToString(), "");
            msg.ResourceType = resourceType;
            return msg;
        }

        /// <summary>
        /// resourceID goes only into Metadata; the response code and the status text form the body.
        /// </summary>
        public AspenMessage createResourceBindResponseMessage(BindResponseCode responseCode, string status, string resourceID)
        {
            ResourceBindResponseMessage msg = new ResourceBindResponseMessage();
            msg.Metadata = createMetadata(MessageType.RESOURCE_BIND_RESPONSE.ToString(), resourceID);
            msg.BindResponseCode = responseCode;
            msg.statusMessage = status;
            return msg;
        }

        /// <summary>
        /// As in createResourceResendStateRequestMessage, only Metadata is sent, with bindingID as
        /// its resourceID.
        /// </summary>
        public AspenMessage createResourceUnbindMessage(string bindingID)
        {
            ResourceUnBindMessage msg = new ResourceUnBindMessage();
            msg.Metadata = createMetadata(MessageType.RESOURCE_UNBIND.ToString(), bindingID);
            return msg;
        }
        /// <summary>
        /// Null data gives an empty DataItem array; otherwise the list is copied.
        /// </summary>
        public AspenMessage createDataMessage(string bindId, List<DataItem> modelData)
        {
            DataMessage msg = new DataMessage();           
            msg.Metadata = createMetadata(MessageType.DATA.ToString(), bindId);
            if (modelData != null)
            {
                msg.DataItem = modelData.ToArray();
            }
            else
            {
                msg.DataItem = new DataItem[0];
            }
            return msg;
        }
        /// <summary>
        /// Same shape as createDataMessage, but it carries DataItemRequest entries under GET_DATA.
        /// </summary>
        public AspenMessage createDataRequestMessage(string bindId, List<DataItemRequest> variables)
        {
            DataRequestMessage msg = new DataRequestMessage();
            msg.Metadata = createMetadata(MessageType.GET_DATA.ToString(), bindId);
            if (variables != null)
            {
                msg.DataItemRequest = variables.ToArray();
            }
            else
            {
                msg.DataItemRequest = new DataItemRequest[0];
            }
            return msg;
        }
        /// <summary>
        /// Uses the same DataMessage class as createDataMessage; only MessageType, SET_DATA rather
        /// than DATA, tells the two apart.
        /// </summary>
        public AspenMessage createDataSetMessage(string bindId, List<DataItem> modelData)
        {
            DataMessage msg = new DataMessage();
            msg.Metadata = createMetadata(MessageType.SET_DATA.ToString(), bindId);
            if (modelData != null)
            {
                msg.DataItem = modelData.ToArray();
            }
            else
            {
                msg.DataItem = new DataItem[0];
            }
            return msg;
        }
        /// <summary>
        /// Null variables give an empty request array; otherwise the list is copied.
        /// </summary>
        public AspenMessage createSummaryDataRequestMessage(string bindId, List<SummaryDataRequest> variables)
        {
            SummaryDataRequestMessage msg = new SummaryDataRequestMessage();           
            msg.Metadata = createMetadata(MessageType.GET_SUMMARY_DATA.ToString(), bindId);
            if (variables != null)
            {
                msg.SummaryDataRequest = variables.ToArray();
            }
            else
            {
                msg.SummaryDataRequest = new SummaryDataRequest[0];
            }
            return msg;
        }

        /// <summary>
        /// Carries nothing beyond Metadata, with bindingID as its resourceID.
        /// </summary>
        public AspenMessage createRunMessage(string bindingID)
        {
            RunMessage msg = new RunMessage();
            msg.Metadata = createMetadata(MessageType.RUN.ToString(), bindingID);
            return msg;
        }

        /// <summary>
        /// stopRequest is free text stored as given; createResetMessage has the same shape with
        /// ResetRequest.
        /// </summary>
        public AspenMessage createStopMessage(string bindingID, string stopRequest)
        {
            StopMessage msg = new StopMessage();
            msg.Metadata = createMetadata(MessageType.STOP.ToString(), bindingID);
            msg.StopRequest = stopRequest;
            return msg;
        }

        public AspenMessage createResetMessage(string bindingID, string resetRequest)
        {
            ResetMessage msg = new ResetMessage();
            msg.Metadata = createMetadata(MessageType.RESET.ToString(), bindingID);
            msg.ResetRequest = resetRequest;
            return msg;
        }
        /// <summary>
        /// Builds one data entry without Metadata. Several names are mapped: csxPath fills
        /// propertyPath, validPath fills isValidPath and validUnits fills validUnitsOfMeasure.
        /// Optional arguments that are left out give isValidPath false and null string fields.
        /// </summary>
        public DataItem createDataItem(string value, bool canWrite, string variableID, string objectID, string csxPath, string objectType, string objectClass,bool validPath=false, string hierarchy=null, string units=null, string validUnits=null, string displayName =null, string basis =null)
        {
            DataItem msg = new DataItem();
            msg.variableId = variableID;
            msg.objectId = objectID;
            msg.propertyPath = csxPath;
            msg.objectType = objectType;
            msg.objectClass = objectClass;
            msg.hierarchy = hierarchy;
            msg.units = units;
            msg.canWrite = canWrite;
            msg.value = value;
            msg.isValidPath = validPath;
            msg.validUnitsOfMeasure = validUnits;
            msg.displayName = displayName;
            msg.basis = basis;
            return msg;
        }
        /// <summary>
        /// Uses the same mapping as createDataItem for the fields a request needs, with csxPath
        /// filling propertyPath; there is no value, write flag, class or basis.
        /// </summary>
        public DataItemRequest createDataItemRequest(string variableID, string objectID, string csxPath, string objectType, string hierarchy=null, string units=null, string displayName =null)
        {
            DataItemRequest msg = new DataItemRequest();
            msg.variableId = variableID;
            msg.objectId = objectID;
            msg.propertyPath = csxPath;
            msg.objectType = objectType;
            msg.hierarchy = hierarchy;
            msg.units = units;
            msg.displayName = displayName;
            return msg;
        }
        /// <summary>
        /// Names an object and its type for a summary request; hierarchy defaults to null.
        /// </summary>
        public SummaryDataRequest createSummaryDataRequest(string objectID, string objectType, string hierarchy = null)
        {
            SummaryDataRequest msg = new SummaryDataRequest();
            msg.objectId = objectID;
            msg.objectType = objectType;
            msg.hierarchy = hierarchy;
            return msg;
        }
        /// <summary>
        /// Without a command argument the message uses CommandType.Update, and FileMetadata stays
        /// null unless one is passed, for instance one from createFileMetadata.
        /// </summary>
        public AspenMessage createExtractFileMessage(string filenName, string bindTo,CommandType command = CommandType.Update, FileMetadata fileMetadata = null)
        {
            ExtractFileMessage extractFileMessage = new ExtractFileMessage();
            extractFileMessage.FileName = filenName;
            extractFileMessage.Command = command;
            extractFileMessage.Metadata = createMetadata(MessageType.EXTRACT.ToString(), bindTo);
            extractFileMessage.FileMetadata = fileMetadata;

            return extractFileMessage;
        }
        /// <summary>
        /// owner is stored as SharedOwner; the ACL and NACL arrays and the optional content bytes
        /// are assigned, not copied.
        /// </summary>
        public FileMetadata createFileMetadata(string fileIdentifier, UserInformation owner, UserInformation[] sharedUsers, string[] acl, string[] nacl, byte[] fileContent = null)
        {
            FileMetadata fileMetadata = new FileMetadata();
            fileMetadata.ACL = acl;
            fileMetadata.NACL = nacl;
            fileMetadata.SharedUsers = sharedUsers;
            fileMetadata.SharedOwner = owner;
            fileMetadata.FileIdentifier = fileIdentifier;
            fileMetadata.FileContent = fileContent;
            return fileMetadata;
        }
        /// <summary>
        /// bindTo becomes the Metadata resourceID; uri and the content type form the body.
        /// </summary>
        public AspenMessage createExtractResultMessage(string uri, ContentType type, string bindTo)
        {
            ExtractResultMessage extractResultMessage = new ExtractResultMessage();
            extractResultMessage.ContentType = type;
            extractResultMessage.Uri = uri;
            extractResultMessage.Metadata = createMetadata(MessageType.EXTRACTRESULT.ToString(), bindTo);
            return extractResultMessage;
        }
        /// <summary>
        /// Tagged SEARCH_SCAN_ASSISTANCE; fileName defaults to the empty string, and scanFrequency
        /// is stored as given.
        /// </summary>
        public AspenMessage createAddScanFileJobMessage(string folder, fileType ft, int scanFrequency, string fileName = "")
        {
            AddScanFileJobMessage msg = new AddScanFileJobMessage();
            msg.Metadata = createMetadata(MessageType.SEARCH_SCAN_ASSISTANCE.ToString(), "");
            msg.folder = folder;
            msg.fileType = ft;
            msg.scanFrequency = scanFrequency;
            msg.fileName = fileName;
            return msg;
        }
        /// <summary>
        /// Metadata is created before the job XML is parsed, so a parse failure in createJob still
        /// uses up a counter value, and no message is returned.
        /// </summary>
        public AspenMessage createAddJobMessage(string jobXML)
        {
            AddJobMessage msg = new AddJobMessage();
            msg.Metadata = createMetadata(MessageType.SCHEDULE_MANAGER_ADD_JOB.ToString(), "");
            msg.job = createJob(jobXML);
            return msg;
        }
        /// <summary>
        /// Builds the job from parts through createJob; the schedule strings default to empty.
        /// </summary>
        public AspenMessage createAddJobMessage(string jobname, string id, string classname, task[] tasks, scheduleType st, periodType pt, string periodInterval = "", string startTime = "", string cronExpression = "")
        {
            AddJobMessage msg = new AddJobMessage();
            msg.Metadata = createMetadata(MessageType.SCHEDULE_MANAGER_ADD_JOB.ToString(), "");
            msg.job = createJob(jobname, id, classname, tasks, st, pt, periodInterval, startTime,cronExpression);
            return msg;
        }
        /// <summary>
        /// XmlSerializer.Deserialize reports bad or mismatched XML by throwing
        /// InvalidOperationException, which is not caught here.
        /// </summary>
        public job createJob(string jobXML)
        {
            StringReader r = new StringReader(jobXML);
            return (job)jobSerializer.Deserialize(r);
        }
        /// <summary>
        /// The primary task is made from id and classname with no extra elements, tasks is assigned
        /// as given, and the schedule comes from createSchedule.
        /// </summary>
        public job createJob(string jobname, string id, string classname, task[] tasks, scheduleType st, periodType pt, string periodInterval, string startTime, string cronExpression)
        {
            job job = new job();
            job.jobname = jobname;
            job.primaryTask = createPrimaryTask(id, classname);
            job.tasks = tasks;
            job.schedule = createSchedule(st, pt, periodInterval, startTime, cronExpression);
            return job;
        }
        /// <summary>
        /// Any is set only when extra elements are passed; otherwise it keeps whatever value the
        /// new task starts with.
        /// </summary>
        public task createTask(string id, string classname, XmlElement[] any = null)
        {
            task task = new task();
            task.id = id;
            task.classname = classname;
            if (any != null)
            {
                task.Any = any;
            }
            return task;
        }
        /// <summary>
        /// Same as createTask, but for the primaryTask type that createJob places in
        /// job.primaryTask.
        /// </summary>
        public primaryTask createPrimaryTask(string id, string classname, XmlElement[] any = null)
        {
            primaryTask primaryTask = new primaryTask();
            primaryTask.id = id;
            primaryTask.classname = classname;
            if (any != null)
            {
                primaryTask.Any = any;
            }
            return primaryTask;
        }        
        public schedule createSchedule(scheduleType st, periodType pt, string periodInterval ="", string startTime ="", string cronExpression ="")
        {
            schedule schedule = new schedule();
            schedule.scheduleType = st;
            schedule.period = pt;
            // Under the XmlSerializer convention, setting periodSpecified to true makes period
            // appear in the serialized XML; if it is false, the period value is left out.
            schedule.periodSpecified = true;
            schedule.periodInterval = periodInterval;
            schedule.cronExpression = cronExpression;
            schedule.startTime = startTime;
            return schedule;
        }

        /// <summary>
        /// Looks up a name of the given LookupType; resourceID stays empty.
        /// </summary>
        public AspenMessage createLookupMessage(LookupType type, string name)
        {
            LookupMessage lookupMessage = new LookupMessage();
            lookupMessage.Metadata = createMetadata(MessageType.LOOKUP.ToString(), "");
            lookupMessage.LookupType = type;
            lookupMessage.name = name;

            return lookupMessage;
        }

        /// <summary>
        /// The result array is assigned as given, and its entries can be built with
        /// createLookupResult.
        /// </summary>
        public AspenMessage createLookupResultMessage(LookupType type, LookupResult[] result)
        {
            LookupResultMessage lookupResultMessage = new LookupResultMessage();
            lookupResultMessage.Metadata = createMetadata(MessageType.LOOKUP_RESULT.ToString(), "");
            lookupResultMessage.LookupType = type;
            lookupResultMessage.LookupResult = result;
            return lookupResultMessage;
        }

        /// <summary>
        /// A lookup answer part without Metadata, giving how a named endpoint is reached:
        /// connection type, address, exchange and route.
        /// </summary>
        public LookupResult createLookupResult(ConnectionType connectionType, string name, string serviceAddress, string exchange, string route)
        {
            LookupResult res = new LookupResult();
            res.name = name;
            res.ConnectionType = connectionType;
            res.serviceAddress = serviceAddress;
            res.exchange = exchange;
            res.route = route;
            return res;
        }

        /// <summary>
        /// Names the ended session by channel and connection IDs; resourceID stays empty.
        /// </summary>
        public AspenMessage createUserSessionTerminatedMessage(string channelID, string connectionID, TerminationType terminationType)
        {
            UserSessionTerminatedMessage message = new UserSessionTerminatedMessage();
            message.Metadata = createMetadata(MessageType.USER_SESSION_TERMINATED.ToString(), "");
            message.ChannelID = channelID;
            message.ConnectionID = connectionID;
            message.TerminationType = terminationType;
            return message;
        }
        /// <summary>
        /// Create Websocket message which transfer data between websocket clients and server.
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="connectionID"></param>
        /// <param name="jsonMessage"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public AspenMessage createWebsocketMessage(string channelID, string connectionID, string jsonMessage, string userId = null)
        {
            WebsocketMessage message = new WebsocketMessage();
            // resourceID is empty; the channel, connection and user IDs travel in the body, and
            // jsonToMessage also builds its messages through this method.
            message.Metadata = createMetadata(MessageType.WEBSOCKET.ToString(), "");
            message.ChannelID = channelID;
            message.ConnectionID = connectionID;
            message.JsonMessage = jsonMessage;
            message.UserID = userId;
            return message;
        }

        /// <summary>
        /// creater alert message.
        /// </summary>
        /// <param name="alertActionType">add, delete, or monitor(keep updated) the alert message.</param>
        /// <param name="alertType">Annunciator or Notification</param>
        /// <param name="username">recipient name</param>
        /// <param name="alertItems"></param>
        /// <returns></returns>
        public AspenMessage createAlertMessage(AlertActionType alertActionType, AlertType alertType, string username, AlertItem[] alertItems = null)
        {
            // alertItems defaults to null rather than to an empty array, so code that reads
            // AlertItems must allow for null.
            AlertMessage message = new AlertMessage();
            message.Metadata = createMetadata(MessageType.ALERT.ToString(),"");
            message.AlertActionType = alertActionType;
            message.AlertType = alertType;
            message.AlertItems = alertItems;
            message.Username = username;
            return message;
        }


        /// <summary>
        /// create the AlertItem which will be put into the message.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="title"></param>
        /// <param name="details"></param>
        /// <param name="app"></param>
        /// <param name="appArguments"></param>
        /// <param name="indicatorIcon"></param>
        /// <param name="IsAcknowledged"></param>
        /// <param name="id"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public AlertItem createAlertItem(string username, string title, string details, string app, string appArguments, string indicatorIcon, bool IsAcknowledged, string id = null, DateTime date = default(DateTime))
        {
            AlertItem item = new AlertItem();
            item.Username = username;
            item.Title = title;
            item.Details = details;
            item.App = app;
            item.AlertID = id;
            item.AppArguments = appArguments;
            item.IndicatorIcon = indicatorIcon;
            item.IsAcknowledged = IsAcknowledged;
            // Without a date argument this stores default(DateTime), which is DateTime.MinValue
            // and not the current time.
            item.DateTime = date;

            return item;
        }

        /// <summary>
        /// The user array and the delta text are stored as given under SOLR_CHECK_MODEL_ACCESS,
        /// with an empty resourceID.
        /// </summary>
        public SolrCheckModelAccessMessage createSolrCheckModelAccessMessage(string fileIdentifier,UserInformation[] users,string modelDeltaData)
        {
            SolrCheckModelAccessMessage message = new SolrCheckModelAccessMessage();
            message.Metadata = createMetadata(MessageType.SOLR_CHECK_MODEL_ACCESS.ToString(),"");
            message.FileIdentifier = fileIdentifier;
            message.User = users;
            message.ModelDeltaData = modelDeltaData;
            return message;
        }

        /// <summary>
        /// identifier is used twice, as the Metadata resourceID and as Identifier; isDownloadable
        /// defaults to true.
        /// </summary>
        public IngestionRequestMessage createIngestionRequestMessage(string identifier, string fileName, UserInformation owner, UserInformation[] sharedUsers, string[] aclInformation, byte[] content, string mailContent = null, bool isDownloadable = true)
        {
            IngestionRequestMessage message = new IngestionRequestMessage();
            message.Metadata = createMetadata(MessageType.INGESTION_REQUEST.ToString(),identifier);
            message.Identifier = identifier;
            message.SharedUsers = sharedUsers;
            message.AclInformation = aclInformation;
            message.FileName = fileName;
            message.FileOwner = owner;
            // A null content argument leaves FileContent untouched instead of assigning null to
            // it.
            if (content != null)
            {
                message.FileContent = content;
            }
            
            message.MailContent = mailContent;
            message.IsDownloadable = isDownloadable;
            return message;
        }
        /// <summary>
        /// The Metadata resourceID is empty here; the file identifier travels only in the body.
        /// </summary>
        public DeleteFileMessage createDeleteFileMessage(string fileIdentifier, string fileName, string owner)
        {
            DeleteFileMessage message = new DeleteFileMessage();
            message.Metadata = createMetadata(MessageType.DELETE_FILE.ToString(),"");
            message.FileName = fileName;
            message.Owner = owner;
            message.FileIdentifier = fileIdentifier;
            return message;
        }

        /// <summary>
        /// Unlike in createDeleteFileMessage, the file identifier also becomes the Metadata
        /// resourceID.
        /// </summary>
        public FileStatusRequestMessage createFileStatusRequestMessage(string fileName, string fileIdentifier, string fileOwner)
        {
            FileStatusRequestMessage message = new FileStatusRequestMessage();
            message.Metadata = createMetadata(MessageType.FILE_STATUS_REQUEST.ToString(),fileIdentifier);
            message.FileName = fileName;
            message.FileOwner = fileOwner;
            message.FileIdentifier = fileIdentifier;
            return message;
        }

        /// <summary>
        /// The session key, not the file identifier, becomes the Metadata resourceID.
        /// </summary>
        public GetSharedDataMessage createGetSharedDataMessage(string identifier,string sesseionKey, string username = null)
        {
            GetSharedDataMessage message = new GetSharedDataMessage();
            message.Metadata = createMetadata(MessageType.GET_SHARED_DATA.ToString(),sesseionKey);
            message.FileIdentifier = identifier;
            // A null or empty username leaves Username unset rather than storing an empty string.
            if (!string.IsNullOrEmpty(username))
            {
                message.Username = username;
            }
            return message;
        }


        /// <summary>
        /// Uses the session key as resourceID, as createGetSharedDataMessage does; the content
        /// bytes are assigned as given.
        /// </summary>
        public GetSharedDataResultsMessage createGetSharedDataResultsMessage(string identifier,string fileName,byte[] content, GetSharedDataStatusIndicator status, string statusMessage,string sesseionKey)
        {
            GetSharedDataResultsMessage message = new GetSharedDataResultsMessage();
            message.Metadata = createMetadata(MessageType.GET_SHARED_DATA_RESULTS.ToString(), sesseionKey);
            message.FileIdentifier = identifier;
            message.FileContent = content;
            message.GetSharedDataStatusIndicator = status;
            message.StatusMessage = statusMessage;
            message.FileName = fileName;
            return message;
        }

        /// <summary>
        /// The Metadata resourceID is null here, not the empty string used by many other builders.
        /// </summary>
        public AspenMessage createRequestAccessMessage(string author)
        {
            RequestAccessMessage message = new RequestAccessMessage();
            message.Author = author;
            message.Metadata = createMetadata(MessageType.REQUEST_ACCESS.ToString(), null);
            return message;
        }
        /// <summary>
        /// Carries only a boolean result; resourceID is null.
        /// </summary>
        public AspenMessage createRequestAccessResultMessage(bool result)
        {
            RequestAccessResultMessage message = new RequestAccessResultMessage();
            message.Result = result;
            message.Metadata = createMetadata(MessageType.REQUEST_ACCESS_RESULT.ToString(), null);
            return message;
        }

        /// <summary>
        /// modelDeltaData and correlationID default to empty strings;
        /// createValidateUserResultMessage takes the same two values, and both methods stamp a null
        /// resourceID.
        /// </summary>
        public AspenMessage createValidateUserMessage(string identifier, string[] term, string modelDeltaData = "", string correlationID="")
        {
            ValidateUserMessage message = new ValidateUserMessage();
            message.FileIdentifier = identifier;
            message.Term = term;
            message.ModelDeltaData = modelDeltaData;
            message.CorrelationID = correlationID;
            message.Metadata = createMetadata(MessageType.VALIDATE_USER.ToString(), null);
            return message;
        }
        /// <summary>
        /// The matching users are stored as Result.
        /// </summary>
        public AspenMessage createValidateUserResultMessage(string identifier, UserInformation[] user, string modelDeltaData = "",string correlationID="")
        {
            ValidateUserResultMessage message = new ValidateUserResultMessage();
            message.FileIdentifier = identifier;
            message.Result = user;
            message.ModelDeltaData = modelDeltaData;
            message.CorrelationID = correlationID;
            message.Metadata = createMetadata(MessageType.VALIDATE_USER_RESULT.ToString(), null);
            return message;
        }

        /// <summary>
        /// applicationID becomes the Metadata resourceID. The WebAppESBConfiguration is built only
        /// when isWebApp is true, and its default heartbeat is 0 h 0 m 10 s. The three dictionaries
        /// are flattened into KeyAndValuePair arrays, and a null dictionary leaves its array unset.
        /// </summary>
        public ApplicationRegistrationMessage createApplicationRegistrationMessage(string applicationID, RegistrationType registrationType, string displayName, string appURL, Dictionary<string, string> svgIcons, Dictionary<string, string> optionalConfigurations = null, bool isWebApp = false, string applicationType = "", int hour = 0, int minute = 0, int second = 10, Dictionary<string, string> userRoles = null)
        {
            ApplicationRegistrationMessage registration = new ApplicationRegistrationMessage();
            registration.Metadata = createMetadata(MessageType.APPLICATION_REGISTRATION.ToString(), applicationID);
            registration.RegistrationType = registrationType;
            registration.title = displayName;
            registration.appURL = appURL;
            registration.isWebApp = isWebApp;
            if (isWebApp)
            {
                WebAppESBConfiguration config = new WebAppESBConfiguration();

                config.applicationType = applicationType;
                config.hbHours = hour;
                config.hbMinutes = minute;
                config.hbSeconds = second;
                // statusURL is taken from optionalConfigurations when it is present and non-empty;
                // otherwise appURL is used. For example, a statusURL entry of "" with appURL "x"
                // gives "x".
                if (optionalConfigurations != null && optionalConfigurations.ContainsKey("statusURL"))
                {
                    string statusURL;
                    optionalConfigurations.TryGetValue("statusURL", out statusURL);
                    if (!string.IsNullOrEmpty(statusURL))
                    {
                        config.statusURL = statusURL;
                    }
                    else 
                    {
                        config.statusURL = appURL;
                    }                                            
                }
                else 
                {
                    config.statusURL = appURL;
                }
                registration.WebAppESBConfiguration = config;

            }

            // Each icon entry is copied key for key, in the dictionary's enumeration order.
            if (svgIcons != null)
            {
                List<KeyAndValuePair> list = new List<KeyAndValuePair>();
                foreach (KeyValuePair<String, String> entry in svgIcons)
                {
                    KeyAndValuePair temp = new KeyAndValuePair();
                    temp.key = entry.Key;
                    temp.value = entry.Value;
                    list.Add(temp);
                }
                registration.svgIcons = list.ToArray();


            }

            // statusURL is filtered out here whether or not isWebApp is true, so for a non-web app
            // it is not sent at all; for example, entries statusURL and theme give otherConfigs
            // that hold only theme.
            if (optionalConfigurations != null)
            {
                List<KeyAndValuePair> list = new List<KeyAndValuePair>();
                foreach (KeyValuePair<string, string> entry in optionalConfigurations)
                {
                    // "statusURL".Equals is an exact, case-sensitive match, so a key spelled
                    // "StatusURL" would be kept in otherConfigs.
                    if (!"statusURL".Equals(entry.Key))
                    {
                        KeyAndValuePair temp = new KeyAndValuePair();
                        temp.key = entry.Key;
                        temp.value = entry.Value;
                        list.Add(temp);
                    }
                }
                registration.otherConfigs = list.ToArray();
            }

            // User roles are copied the same way, with no filtering.
            if (userRoles != null)
            {
                List<KeyAndValuePair> list = new List<KeyAndValuePair>();
                foreach (KeyValuePair<string, string> entry in userRoles)
                {
                    KeyAndValuePair temp = new KeyAndValuePair();
                    temp.key = entry.Key;
                    temp.value = entry.Value;
                    list.Add(temp);
                }
                registration.userRoles = list.ToArray();
            }

            return registration;
        }

        /// <summary>
        /// The bytes are read as UTF-8, the same encoding encodeBytes writes, and are then handled
        /// as text.
        /// </summary>
        public AspenMessage decode(byte[] message)
        {
            return decode(Encoding.UTF8.GetString(message));
        }

        /// <summary>
        /// Any exception on the typed XmlSerializer path sends the text to xmlDocDecode, so a
        /// message this serializer cannot map still yields its Metadata and raw body; only failures
        /// inside xmlDocDecode reach the caller.
        /// </summary>
        public AspenMessage decode(string message)
        {
            AspenMessage returnMessage;
            try
            {
                StringReader r = new StringReader(message);
                returnMessage = (AspenMessage)decodingSerializer.Deserialize(r);
            }
            catch
            {

                returnMessage = xmlDocDecode(message);
            }

            return returnMessage;
        }

        /// <summary>
        /// Builds an AspenMessageExtension by hand. It finds the first AspenMessage element in the
        /// document whatever its prefix, reads that element's Metadata child field by field, and
        /// keeps each other child as an XmlElement in Any.
        /// </summary>
        public AspenMessage xmlDocDecode(string message)
        {
            AspenMessageExtension returnMessage;

            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on text that is not well-formed XML, before any node
            // search runs.
            doc.LoadXml(message);
            XmlNode aspenMessageNode = doc.SelectSingleNode("//*[local-name()='AspenMessage']");
            

            if (null != aspenMessageNode)
            {
                // Counts only the direct Metadata children. This count sets the size of the
                // extension array.
                XmlNodeList metadataNodes = aspenMessageNode.SelectNodes("*[local-name()='Metadata']");

                returnMessage = new AspenMessageExtension();

                XmlNodeList messageChildren = aspenMessageNode.ChildNodes;
                
                // For example, an AspenMessage with one Metadata child and three body elements
                // gives a three-slot array, which extensionIndex fills in document order.
                XmlElement[] extensions = new XmlElement[messageChildren.Count - metadataNodes.Count];

                int extensionIndex = 0;
               
                foreach (XmlNode node in aspenMessageNode.ChildNodes)
                {                    
                    // Matches a child named Metadata, with or without a prefix.
                    if (node.LocalName == "Metadata")
                    {
                        Metadata metadata = new Metadata();
                        
                        // Each query searches only the children of this Metadata node. A missing
                        // element makes SelectSingleNode return null, and reading InnerText then
                        // throws NullReferenceException.
                        metadata.MessageType = node.SelectSingleNode("*[local-name()='MessageType']").InnerText;

                        // DateTime.Parse reads the text with the current culture and throws
                        // FormatException if the text is not a date.
                        metadata.messageTime = DateTime.Parse(node.SelectSingleNode("*[local-name()='messageTime']").InnerText);                        

                        metadata.messageID = node.SelectSingleNode("*[local-name()='messageID']").InnerText;

                        metadata.source = node.SelectSingleNode("*[local-name()='source']").InnerText;

                        metadata.resourceID = node.SelectSingleNode("*[local-name()='resourceID']").InnerText;
                       
                        // If more than one Metadata child exists, each one overwrites the one
                        // before, so the last is kept.
                        returnMessage.Metadata = metadata;

                    }                  

                    else
                    {
                        extensions[extensionIndex] = (XmlElement)node;
                        extensionIndex++;
                    }
                }
                returnMessage.Any = extensions;
            }
            else
            {
                // Thrown when no AspenMessage element exists; decode(string) does not catch
                // exceptions raised inside this fallback.
                throw new InvalidOperationException("Received data was not able to be parsed as an AspenMessage.");
            }

            return returnMessage;
        }


        /// <summary>
        /// Writes the message to a StringWriter through the AspenMessage serializer and returns the
        /// text that was built; decode(string) reads this form back.
        /// </summary>
        public string encode(AspenMessage message)
        {
            StringWriter myWriter = new StringWriter();
            encodingSerializer.Serialize(myWriter, message);
            return myWriter.GetStringBuilder().ToString();
        }

        /// <summary>
        /// Returns the UTF-8 bytes of encode's text, the form decode(byte[]) expects.
        /// </summary>
        public byte[] encodeBytes(AspenMessage message)
        {
            return Encoding.UTF8.GetBytes(encode(message));
        }       

        /// <summary>
        /// Formats a duration by adding it to DateTime.MinValue and reading the resulting calendar
        /// date, so years, months and days follow the calendar from 1 January of year 1 rather than
        /// fixed lengths. Leading zero units are dropped, but once a larger unit is shown, the
        /// smaller ones appear even when they are zero.
        /// </summary>
        public string calculateUptime(TimeSpan uptime)
        {
            // A negative span would fall below DateTime.MinValue, which throws
            // ArgumentOutOfRangeException.
            DateTime dt = DateTime.MinValue + uptime;
            // Each part subtracts 1 because MinValue is year 1, month 1, day 1; for example, a
            // 40-day span lands on 10 February, which gives 0 years, 1 month and 9 days.
            int year = dt.Year - 1;
            int month = dt.Month - 1;
            int day = dt.Day - 1;
            String formatted = "";
            if (year != 0)
            {
                // The hh:mm:ss part uses only the span's hours within the day, so days are never
                // counted twice; for example, 400 days and 2 hours gives "1 y 1 m 4 d 02:00:00".
                formatted = string.Format("{0} y {1} m {2} d {3:hh\\:mm\\:ss}", year, month, day, uptime);
            }
            else
            {
                if (month != 0)
                {
                    formatted = string.Format("{0} m {1} d {2:hh\\:mm\\:ss}", month, day, uptime);         
                }
                else
                {
                    if (day != 0)
                    {
                        formatted = string.Format("{0} d {1:hh\\:mm\\:ss}", day, uptime);                       
                    }
                    else
                    {                      
                        // Under one day only the clock part is shown; for example, 3 hours and 5
                        // seconds gives "03:00:05".
                        formatted = string.Format("{0:hh\\:mm\\:ss}", uptime);
                    }
                }
            }
            return formatted;
        }
        /// <summary>
        /// Get json message from incoming message.
        /// </summary>
        /// <param name="incoming"></param>
        /// <returns>json messgae as a string</returns>
        public string getJsonFromMessage(AspenMessage incoming)
        {
            string json = null;

            Metadata metadata = incoming.Metadata;
            // Enum.Parse is case-sensitive and throws ArgumentException if the Metadata type text
            // is not a MessageType name.
            MessageType messageType = (MessageType)Enum.Parse(typeof(MessageType), metadata.MessageType);

            // Only WEBSOCKET messages yield JSON; every other type returns null.
            switch (messageType)
            {
                case MessageType.WEBSOCKET:
                    WebsocketMessage webSocketMessage = incoming as WebsocketMessage;
                    json = webSocketMessage.JsonMessage;
                    break;
                default:
                    // doNothing
                    break;
            }
            return json;
        }
        /// <summary>
        /// transfer json string into a websocket message.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public AspenMessage jsonToMessage(string json)
        {
            // JavaScriptSerializer comes from System.Web.Extensions; the JSON must be an object at
            // its top level to fit the dictionary, or Deserialize throws.
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            Dictionary<String,Object> jsonObject = serializer.Deserialize<Dictionary<String,Object>>(json);
            object channelID, connectionID, userID;
            // TryGetValue leaves the value null when a key is missing, and the as string casts
            // turn non-string values into null as well; for example, "ConnectionID": 7 yields a
            // null connection ID.
            jsonObject.TryGetValue("ChannelID", out channelID);
            jsonObject.TryGetValue("ConnectionID", out connectionID);
            jsonObject.TryGetValue("UserID", out userID);
            // The whole original JSON, not only its remaining fields, becomes JsonMessage, so
            // getJsonFromMessage returns it unchanged.
            return createWebsocketMessage(channelID as string, connectionID as string, json, userID as string);
        }

        /// <summary>
        /// Asks for users that match term in the named field; resourceID is null.
        /// </summary>
        public AspenMessage createQueryUserMessage(string term, string field)
        {
            QueryUserRequest message = new QueryUserRequest();
            message.Term = term;
            message.Field = field;
            message.Metadata = createMetadata(MessageType.QUERY_USER.ToString(), null);
            return message;
        }

        /// <summary>
        /// Repeats the term and the field beside the matching users; resourceID is null.
        /// </summary>
        public AspenMessage createQueryUserResult(string term, string field, UserInformation[] users)
        {
            QueryUserResults message = new QueryUserResults();
            message.Term = term;
            message.Field = field;
            message.Results = users;
            message.Metadata = createMetadata(MessageType.QUERY_USER_RESULT.ToString(), null);
            return message;
        }

        /// <summary>
        /// The address fields are plain strings stored as given, and the attachments, which
        /// createMailAttachment can build, are assigned as one array.
        /// </summary>
        public AspenMessage createMailMessage(bool isBodyHtml, string replyTo, string to, string subject, string from, string cc,
            string body, MailAttachment[] attachments)
        {
            MailMessage message = new MailMessage();
            message.Body = body;
            message.CC = cc;
            message.From = from;
            message.IsBodyHtml = isBodyHtml;
            message.ReplyTo = replyTo;
            message.Subject = subject;
            message.To = to;
            message.Attachments = attachments;
            message.Metadata = createMetadata(MessageType.MAIL_MESSAGE.ToString(), null);
            return message;
        }
        /// <summary>
        /// contentID defaults to empty; the data bytes are assigned as given.
        /// </summary>
        public MailAttachment createMailAttachment(string name, byte[] data, string contentID = "")
        {
            MailAttachment attachment = new MailAttachment();
            attachment.Name = name;
            attachment.Data = data;
            attachment.ContentID = contentID;
            return attachment;
        }

        /// <summary>
        /// The query, domain and user name form the body; resourceID is null.
        /// </summary>
        public AspenMessage createSearchRequestMessage(string queryString, string domain, string userName)
        {
            SearchRequestMessage message = new SearchRequestMessage();
            message.QueryString = queryString;
            message.Domain = domain;
            message.UserName = userName;
            message.Metadata = createMetadata(MessageType.SEARCH_QUERY_REQUEST.ToString(), null);
            return message;
        }

        /// <summary>
        /// data and host are stored as given; resourceID is null.
        /// </summary>
        public AspenMessage createSearchResultMessage(string data, string host)
        {
            SearchResultMessage message = new SearchResultMessage();
            message.Data = data;
            message.Host = host;
            message.Metadata = createMetadata(MessageType.SEARCH_QUERY_REQUEST.ToString(), null);
            return message;
        }

        /// <summary>
        /// Only the account name is sent, under a null resourceID.
        /// </summary>
        public AspenMessage createGetUserProfileByAccountMessage(string account)
        {
            GetUserProfileByAccount message = new GetUserProfileByAccount();

            message.Account = account;

            message.Metadata = createMetadata(MessageType.GET_USER_PROFILE_BY_ACCOUNT.ToString(), null);
            return message;
        }

        /// <summary>
        /// mailAddress is stored as UserEmail, and roles is assigned as given.
        /// </summary>
        public AspenMessage createGetUserProfileByAccountResultMessage(bool isAdmin, string account, string mailAddress, string displayName, string[] roles)
        {
            GetUserProfileByAccountResult message = new GetUserProfileByAccountResult();
            message.IsAdmin = isAdmin;
            message.Account = account;
            message.DisplayName = displayName;
            message.UserEmail = mailAddress;
            message.Roles = roles;
            message.Metadata = createMetadata(MessageType.GET_USER_PROFILE_BY_ACCOUNT.ToString(), null);
            return message;
        }
    }
}
