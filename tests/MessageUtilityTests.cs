/*
 * Checks MessageUtility by building messages with its create methods, encoding them to XML,
 * decoding them again and comparing fields. Most tests go through RoundTrip, which also asserts
 * that decode returned exactly the expected class. The rest probe builder defaults, uptime text,
 * JSON conversion, byte encoding and how decode treats unknown or malformed input. xUnit makes a
 * new instance of the class for each test, so every test starts with a fresh utility whose message
 * counter is at zero; the expected IDs rely on this.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Aspen.ixreRio.Message;
using Xunit;

namespace Aspen.ixreRio.Message.Tests
{
    public class MessageUtilityTests
    {
        /// <summary>
        /// The source name svc is expected both in Metadata.source and as the prefix of every
        /// messageID.
        /// </summary>
        private readonly MessageUtility utility = new MessageUtility("svc");

        private T RoundTrip<T>(AspenMessage message) where T : AspenMessage
        {
            // Assert.IsType checks the exact class, not a base class, so a message that fell back
            // to AspenMessageExtension fails here instead of in a later cast.
            return Assert.IsType<T>(utility.decode(utility.encode(message)));
        }

        [Fact]
        public void EveryMessageClassComesBackFromEncodeAndDecode()
        {
            UserInformation[] users = { new UserInformation() };
            // Builds messages of many classes with minimal arguments, including null lists and
            // null payloads, so the loop shows that each class and its messageID survive a round
            // trip even when its collections are empty.
            AspenMessage[] messages =
            {
                utility.createApplicationStatusMessage(HealthCode.GOOD, "ok", "app", ConnectionType.AMQP, "addr", "ex", "rt", 0, 0, 10),
                utility.createServiceStatusMessage(HealthCode.GOOD, "ok", "svc", ConnectionType.AMQP, "addr", "ex", "rt", 0, 0, 10),
                utility.createClientStatusMessage(HealthCode.GOOD, "b1", "ex", "rt", 0, 0, 10),
                utility.createComponentStatusMessage(HealthCode.GOOD, "ok", "sim", ResourceAllocationStatus.BOUND, "b1", "ex", "rt", "1", "2", 0, 0, 10),
                utility.createHeartbeatMessage("b1", 0, 0, 10),
                utility.createErrorMessage("r1", "RUN", "failed"),
                utility.createStatusMessage(null),
                utility.createRequestStatusMessage("b1", null),
                utility.createFileStatusMessage("f.txt", users[0], users, "id1", ProcessIndicator.SUCCESS, "ok", FileActionType.ADD),
                utility.createLoadDataMessage("b1", new byte[] { 1 }, "m.bkp"),
                utility.createLoadURIMessage("b1", "file:///m.bkp"),
                utility.createRequestAvailableResourcesMessage(),
                utility.createRequestResourceBroadcastLocationMessage(),
                utility.createAvailableResourcesMessage(new[] { new AvailableResource() }),
                utility.createResourceStatusBroadcastLocationMessage("ex", "rt"),
                utility.createResourceResendStateRequestMessage("b1"),
                utility.createRequestResourceAvailableMessage("sim"),
                utility.createResourceAvailableMessage("sim", true),
                utility.createResourceBindMessage("sim"),
                utility.createResourceBindResponseMessage(BindResponseCode.SUCCESS, "bound", "r1"),
                utility.createResourceUnbindMessage("b1"),
                utility.createDataMessage("b1", null),
                utility.createDataRequestMessage("b1", null),
                utility.createSummaryDataRequestMessage("b1", null),
                utility.createRunMessage("b1"),
                utility.createStopMessage("b1", "now"),
                utility.createResetMessage("b1", "all"),
                utility.createExtractFileMessage("f.txt", "b1"),
                utility.createExtractResultMessage("file:///r.xml", ContentType.XML, "b1"),
                utility.createAddScanFileJobMessage("/in", fileType.model, 60),
                utility.createAddJobMessage("<job><jobname>j</jobname></job>"),
                utility.createLookupMessage(LookupType.SERVICE, "svc"),
                utility.createLookupResultMessage(LookupType.SERVICE, null),
                utility.createUserSessionTerminatedMessage("ch", "cn", TerminationType.LOGOUT),
                utility.createWebsocketMessage("ch", "cn", "{}"),
                utility.createAlertMessage(AlertActionType.Add, AlertType.Notification, "bob"),
                utility.createSolrCheckModelAccessMessage("id1", users, "delta"),
                utility.createIngestionRequestMessage("id1", "f.txt", users[0], users, null, null),
                utility.createDeleteFileMessage("id1", "f.txt", "bob"),
                utility.createFileStatusRequestMessage("f.txt", "id1", "bob"),
                utility.createGetSharedDataMessage("id1", "sess"),
                utility.createGetSharedDataResultsMessage("id1", "f.txt", null, GetSharedDataStatusIndicator.SUCCESS, "ok", "sess"),
                utility.createRequestAccessMessage("bob"),
                utility.createRequestAccessResultMessage(true),
                utility.createValidateUserMessage("id1", new[] { "bob" }),
                utility.createValidateUserResultMessage("id1", users),
                utility.createApplicationRegistrationMessage("app1", RegistrationType.REGISTER, "App", "http://a", null),
                utility.createQueryUserMessage("bo", "name"),
                utility.createQueryUserResult("bo", "name", users),
                utility.createMailMessage(false, "r@x", "t@x", "hi", "f@x", "", "body", null),
                utility.createSearchRequestMessage("q", "d", "bob"),
                utility.createSearchResultMessage("data", "host"),
                utility.createGetUserProfileByAccountMessage("bob"),
                utility.createGetUserProfileByAccountResultMessage(false, "bob", "b@x", "Bob", new[] { "user" }),
            };
            foreach (AspenMessage message in messages)
            {
                // A class left out of the XmlInclude list on AspenMessage would make encode throw
                // here.
                AspenMessage decoded = utility.decode(utility.encode(message));
                Assert.IsType(message.GetType(), decoded);
                // Each message got its own ID from the counter, so equality shows that this
                // message's own header came back.
                Assert.Equal(message.Metadata.messageID, decoded.Metadata.messageID);
            }
        }

        [Fact]
        public void MetadataNumbersMessageIdsFromZero()
        {
            // The first createMetadata call gets counter 0, giving svc0, and keeps the type and
            // resource strings as passed.
            Metadata first = utility.createMetadata("DATA", "r1");
            Assert.Equal(new object[] { "svc0", "svc", "DATA", "r1" }, new object[] { first.messageID, first.source, first.MessageType, first.resourceID });
            // The second call gets svc1, and a null resourceID is accepted.
            Assert.Equal("svc1", utility.createMetadata("RUN", null).messageID);
        }

        [Fact]
        public void StatusMessagesKeepTheirFields()
        {
            // The arguments after ConnectionType are service address, exchange, route, then
            // heartbeat hours, minutes and seconds, here 1, 2 and 3.
            ApplicationStatusMessage app = RoundTrip<ApplicationStatusMessage>(utility.createApplicationStatusMessage(HealthCode.UNAVAILABLE, "down", "web", ConnectionType.HTTP, "http://h", "ex", "rt", 1, 2, 3));
            Assert.Equal(new object[] { "APPLICATION_STATUS", HealthCode.UNAVAILABLE, "down", "web", ConnectionType.HTTP, "http://h", "ex", "rt", 1, 2, 3 },
                new object[] { app.Metadata.MessageType, app.HealthCode, app.statusMessage, app.ApplicationType, app.ConnectionType, app.serviceAddress, app.exchange, app.route, app.Heartbeat.hours, app.Heartbeat.minutes, app.Heartbeat.seconds });
            ServiceStatusMessage service = RoundTrip<ServiceStatusMessage>(utility.createServiceStatusMessage(HealthCode.GOOD, "up", "lookup", ConnectionType.AMQP, "amqp://h", "ex", "rt", 0, 0, 5));
            Assert.Equal(new object[] { "SERVICE_STATUS", "up", "lookup", ConnectionType.AMQP, "amqp://h", 5 },
                new object[] { service.Metadata.MessageType, service.statusMessage, service.ServiceType, service.ConnectionType, service.serviceAddress, service.Heartbeat.seconds });
            // The fifth argument, b1, lands both in boundTo and in Metadata.resourceID, and the
            // heartbeat minute of 1 comes back.
            ComponentStatusMessage component = RoundTrip<ComponentStatusMessage>(utility.createComponentStatusMessage(HealthCode.GOOD, "ok", "sim", ResourceAllocationStatus.BOUND, "b1", "ex", "rt", "1.0", "2.0", 0, 1, 0));
            Assert.Equal(new object[] { "b1", "b1", "sim", ResourceAllocationStatus.BOUND, "ex", "rt", "1.0", "2.0", 1 },
                new object[] { component.Metadata.resourceID, component.boundTo, component.ResourceType, component.ResourceAllocationStatus, component.clientReplyExchange, component.clientReplyRoute, component.componentVersion, component.resourceVersion, component.Heartbeat.minutes });
            HeartbeatMessage heartbeat = RoundTrip<HeartbeatMessage>(utility.createHeartbeatMessage("b1", 0, 0, 30));
            // The resource ID argument b1 goes into the header, not into a body field.
            Assert.Equal(new object[] { "HEARTBEAT", "b1", 30 }, new object[] { heartbeat.Metadata.MessageType, heartbeat.Metadata.resourceID, heartbeat.Heartbeat.seconds });
            ErrorMessage error = RoundTrip<ErrorMessage>(utility.createErrorMessage("r1", "RUN", "failed"));
            Assert.Equal(new object[] { "r1", "RUN", "failed" }, new object[] { error.requestId, error.requestType, error.errorMessage });
        }

        [Fact]
        public void ClientStatusReportsUptime()
        {
            ClientStatusMessage client = RoundTrip<ClientStatusMessage>(utility.createClientStatusMessage(HealthCode.GOOD, "b1", "ex", "rt", 0, 0, 10));
            // uptime is not an argument, so only its two-digit hh:mm:ss shape can be asserted for
            // a built message.
            Assert.Matches(@"^\d\d:\d\d:\d\d$", client.uptime);
            Assert.Equal(new object[] { "b1", "b1", "ex", "rt" }, new object[] { client.Metadata.resourceID, client.boundTo, client.clientReplyExchange, client.clientReplyRoute });
            // Under a day only hh:mm:ss appears, with no y, m or d parts.
            Assert.Equal("00:05:30", utility.calculateUptime(new TimeSpan(0, 5, 30)));
            // For 40 days, the expected 1 m 9 d fits a 31-day month: 40 = 31 + 9.
            Assert.Equal("1 m 9 d 03:04:05", utility.calculateUptime(new TimeSpan(40, 3, 4, 5)));
            // For 400 days, 365 go to the year and 31 to the month, leaving 4 d; the time part
            // stays zero-padded as 01:02:03.
            Assert.Equal("1 y 1 m 4 d 01:02:03", utility.calculateUptime(new TimeSpan(400, 1, 2, 3)));
            // A negative span is rejected with ArgumentOutOfRangeException instead of being
            // formatted.
            Assert.Throws<ArgumentOutOfRangeException>(() => utility.calculateUptime(TimeSpan.FromSeconds(-1)));
        }

        [Fact]
        public void StatusReportsKeepTheirClasses()
        {
            // Mixes all four StatusReport subclasses in one list; the round trip must restore each
            // from its xsi:type.
            List<StatusReport> reports = new List<StatusReport>
            {
                utility.createResourceLog(new List<string> { "a", "b" }),
                utility.createInstanceLog(new List<string> { "c" }),
                utility.createResourceStatusReport(ResourceAllocationStatus.AVAILABLE, HealthCode.GOOD, "sim", "ok"),
                utility.createInstanceStatusReport(ResourceAllocationStatus.BOUND, ActivationState.ACTIVE, InstanceRunState.RUNNING, "busy", "sim", "ok", StatusIndicator.BAD),
            };
            // The decoded entries come back in the order they were sent, which the index checks
            // below rely on.
            StatusReport[] decoded = RoundTrip<StatusMessage>(utility.createStatusMessage(reports)).StatusReport;
            Assert.Equal(new[] { "a", "b" }, Assert.IsType<ResourceLog>(decoded[0]).logEntry);
            Assert.Equal(StatusReportType.INSTANCE_LOG, Assert.IsType<InstanceLog>(decoded[1]).reportType);
            Assert.Equal("sim", Assert.IsType<ResourceStatusReport>(decoded[2]).ResourceType);
            InstanceStatusReport instance = Assert.IsType<InstanceStatusReport>(decoded[3]);
            Assert.Equal(new object[] { "busy", InstanceRunState.RUNNING, StatusIndicator.BAD }, new object[] { instance.InstanceStatus, instance.InstanceRunState, instance.StatusIndicator });

            // The builder returns the base type, hence the cast. It wraps exactly one
            // ResourceStatusReport whose text embeds the resource ID.
            ResourceStatusReport missing = (ResourceStatusReport)Assert.Single(((StatusMessage)utility.createResourceNotAvailableErrorStatus("r9")).StatusReport);
            Assert.Equal(new object[] { "No such resource (r9).", ResourceAllocationStatus.UNAVAILABLE, HealthCode.UNAVAILABLE }, new object[] { missing.statusMessage, missing.ResourceAllocationStatus, missing.HealthCode });

            // Null inputs become empty arrays rather than null, for both messages and for the two
            // log builders.
            Assert.Empty(((StatusMessage)utility.createStatusMessage(null)).StatusReport);
            Assert.Empty(((RequestStatusMessage)utility.createRequestStatusMessage("b1", null)).StatusReportType);
            Assert.Empty(utility.createResourceLog(null).logEntry);
            Assert.Empty(utility.createInstanceLog(null).logEntry);
            // The enum list encodes by member names and comes back in order.
            RequestStatusMessage request = RoundTrip<RequestStatusMessage>(utility.createRequestStatusMessage("b1", new List<StatusReportType> { StatusReportType.RESOURCE, StatusReportType.INSTANCE }));
            Assert.Equal(new[] { StatusReportType.RESOURCE, StatusReportType.INSTANCE }, request.StatusReportType);
        }

        [Fact]
        public void ResourceMessagesKeepTheirFields()
        {
            // AvailableResource has no members, so only the count of two can be checked.
            Assert.Equal(2, RoundTrip<AvailableResourcesMessage>(utility.createAvailableResourcesMessage(new[] { new AvailableResource(), new AvailableResource() })).resource.Length);
            ResourceStatusBroadcastLocationMessage location = RoundTrip<ResourceStatusBroadcastLocationMessage>(utility.createResourceStatusBroadcastLocationMessage("ex", "rt"));
            Assert.Equal(new[] { "ex", "rt" }, new[] { location.exchange, location.route });
            Assert.True(RoundTrip<ResourceAvailableMessage>(utility.createResourceAvailableMessage("sim", true)).available);
            Assert.Equal("sim", RoundTrip<ResourceBindMessage>(utility.createResourceBindMessage("sim")).ResourceType);
            // The third argument becomes Metadata.resourceID, and FAILURE survives even though it
            // is not the zero value.
            ResourceBindResponseMessage response = RoundTrip<ResourceBindResponseMessage>(utility.createResourceBindResponseMessage(BindResponseCode.FAILURE, "busy", "r1"));
            Assert.Equal(new object[] { BindResponseCode.FAILURE, "busy", "r1" }, new object[] { response.BindResponseCode, response.statusMessage, response.Metadata.resourceID });
            // An unbind has no body, so its header type is the only thing to check.
            Assert.Equal("RESOURCE_UNBIND", RoundTrip<ResourceUnBindMessage>(utility.createResourceUnbindMessage("b1")).Metadata.MessageType);
            Assert.Equal("b1", RoundTrip<ResourceResendStateRequestMessage>(utility.createResourceResendStateRequestMessage("b1")).Metadata.resourceID);
        }

        [Fact]
        public void ModelLoadAndControlMessagesKeepTheirFields()
        {
            // Byte 255 checks that the base64 text keeps the full byte range.
            LoadDataMessage load = RoundTrip<LoadDataMessage>(utility.createLoadDataMessage("b1", new byte[] { 1, 2, 255 }, "m.bkp"));
            Assert.Equal(new byte[] { 1, 2, 255 }, load.modelData);
            Assert.Equal(new[] { "LOAD", "m.bkp" }, new[] { load.Metadata.MessageType, load.modelFileName });
            Assert.Equal("file:///m.bkp", RoundTrip<LoadURIMessage>(utility.createLoadURIMessage("b1", "file:///m.bkp")).URI);
            Assert.Equal("RUN", RoundTrip<RunMessage>(utility.createRunMessage("b1")).Metadata.MessageType);
            Assert.Equal("now", RoundTrip<StopMessage>(utility.createStopMessage("b1", "now")).StopRequest);
            Assert.Equal("all", RoundTrip<ResetMessage>(utility.createResetMessage("b1", "all")).ResetRequest);
        }

        [Fact]
        public void ModelDataMessagesKeepTheirItems()
        {
            List<DataItem> items = new List<DataItem>
            {
                utility.createDataItem("1.5", true, "v1", "o1", "B1.T", "Block", "Heater", true, "Flowsheet", "C", "C F", "Temperature", "Mass"),
                utility.createDataItem("2", false, "v2", "o2", "B1.P", "Block", "Heater"),
            };
            // The same items go through both builders; only MessageType, DATA or SET_DATA,
            // differs.
            DataMessage data = RoundTrip<DataMessage>(utility.createDataMessage("b1", items));
            DataMessage set = RoundTrip<DataMessage>(utility.createDataSetMessage("b1", items));
            Assert.Equal(new[] { "DATA", "SET_DATA" }, new[] { data.Metadata.MessageType, set.Metadata.MessageType });
            Assert.Equal(new[] { "v1", "v2" }, new[] { set.DataItem[0].variableId, set.DataItem[1].variableId });
            DataItem full = data.DataItem[0];
            // The long createDataItem form takes its extra arguments in the order isValidPath,
            // hierarchy, units, validUnitsOfMeasure, displayName, basis, which is not the property
            // order.
            Assert.Equal(new object[] { "1.5", true, "v1", "o1", "B1.T", "Block", "Heater", true, "Flowsheet", "C", "C F", "Temperature", "Mass" },
                new object[] { full.value, full.canWrite, full.variableId, full.objectId, full.propertyPath, full.objectType, full.objectClass, full.isValidPath, full.hierarchy, full.units, full.validUnitsOfMeasure, full.displayName, full.basis });
            // The seven-argument form leaves the optional fields null; null elements are omitted,
            // so units decodes as null.
            Assert.Null(data.DataItem[1].units);

            // The shorter four-argument request leaves hierarchy and the later fields null, and
            // the expected array checks that for the second entry.
            DataItemRequest[] requests = RoundTrip<DataRequestMessage>(utility.createDataRequestMessage("b1", new List<DataItemRequest> { utility.createDataItemRequest("v1", "o1", "B1.T", "Block", "Flowsheet", "C", "Temperature"), utility.createDataItemRequest("v2", "o2", "B1.P", "Block") })).DataItemRequest;
            Assert.Equal(new[] { "v1", "o1", "B1.T", "Block", "Flowsheet", "C", "Temperature", null },
                new[] { requests[0].variableId, requests[0].objectId, requests[0].propertyPath, requests[0].objectType, requests[0].hierarchy, requests[0].units, requests[0].displayName, requests[1].hierarchy });
            SummaryDataRequestMessage summary = RoundTrip<SummaryDataRequestMessage>(utility.createSummaryDataRequestMessage("b1", new List<SummaryDataRequest> { utility.createSummaryDataRequest("o1", "Block", "Flowsheet"), utility.createSummaryDataRequest("o2", "Stream") }));
            // createSummaryDataRequest's hierarchy is optional, and leaving it out gives null
            // after the round trip.
            Assert.Equal(new[] { "GET_SUMMARY_DATA", "o1", "Block", "Flowsheet", null }, new[] { summary.Metadata.MessageType, summary.SummaryDataRequest[0].objectId, summary.SummaryDataRequest[0].objectType, summary.SummaryDataRequest[0].hierarchy, summary.SummaryDataRequest[1].hierarchy });
        }

        [Fact]
        public void ExtractFileMessagesCarryTheirMetadata()
        {
            // Without a command argument the builder uses Update.
            Assert.Equal(CommandType.Update, RoundTrip<ExtractFileMessage>(utility.createExtractFileMessage("f.txt", "b1")).Command);
            // Arguments run identifier, owner, shared users, ACL, NACL, content, which again
            // differs from property order.
            FileMetadata fileMetadata = utility.createFileMetadata("id1", new UserInformation(), new[] { new UserInformation() }, new[] { "grp" }, new[] { "other" }, new byte[] { 7 });
            ExtractFileMessage extract = RoundTrip<ExtractFileMessage>(utility.createExtractFileMessage("f.txt", "b1", CommandType.Delete, fileMetadata));
            Assert.Equal(new object[] { CommandType.Delete, "f.txt", "id1", "grp", "other", (byte)7, 1 },
                new object[] { extract.Command, extract.FileName, extract.FileMetadata.FileIdentifier, extract.FileMetadata.ACL[0], extract.FileMetadata.NACL[0], extract.FileMetadata.FileContent[0], extract.FileMetadata.SharedUsers.Length });
            // SharedOwner has no members, but a non-null instance still writes an empty element,
            // so it decodes as non-null.
            Assert.NotNull(extract.FileMetadata.SharedOwner);
            ExtractResultMessage result = RoundTrip<ExtractResultMessage>(utility.createExtractResultMessage("file:///r.json", ContentType.JSON, "b1"));
            Assert.Equal(new object[] { "EXTRACTRESULT", ContentType.JSON, "file:///r.json" }, new object[] { result.Metadata.MessageType, result.ContentType, result.Uri });
        }

        [Fact]
        public void FileMessagesKeepTheirFields()
        {
            UserInformation[] users = { new UserInformation(), new UserInformation() };
            // The trailing mail argument fills MailContent. Identifier id1 also becomes
            // resourceID, IsDownloadable is true without being passed, and the null FileContent
            // stays null.
            IngestionRequestMessage ingestion = RoundTrip<IngestionRequestMessage>(utility.createIngestionRequestMessage("id1", "f.txt", users[0], users, new[] { "grp" }, null, "mail"));
            Assert.Null(ingestion.FileContent);
            Assert.Equal(new object[] { "id1", "id1", "f.txt", "mail", "grp", true, 2 },
                new object[] { ingestion.Metadata.resourceID, ingestion.Identifier, ingestion.FileName, ingestion.MailContent, ingestion.AclInformation[0], ingestion.IsDownloadable, ingestion.SharedUsers.Length });
            // Owner, users and ACL may all be null here; the built message still carries the
            // bytes.
            Assert.Equal(new byte[] { 3 }, utility.createIngestionRequestMessage("id1", "f.txt", null, null, null, new byte[] { 3 }).FileContent);

            // The fourth argument, id1, becomes resourceID, and DELETE and FAILURE check
            // non-default enum values.
            FileStatusMessage status = RoundTrip<FileStatusMessage>(utility.createFileStatusMessage("f.txt", users[0], users, "id1", ProcessIndicator.FAILURE, "bad", FileActionType.DELETE));
            Assert.Equal(new object[] { "id1", "f.txt", ProcessIndicator.FAILURE, "bad", FileActionType.DELETE, 2 },
                new object[] { status.Metadata.resourceID, status.FileName, status.ProcessIndicator, status.StatusMessage, status.FileActionType, status.SharedUsers.Length });
            // The identifier is the second argument but fills both resourceID and FileIdentifier.
            FileStatusRequestMessage request = RoundTrip<FileStatusRequestMessage>(utility.createFileStatusRequestMessage("f.txt", "id1", "bob"));
            Assert.Equal(new[] { "id1", "f.txt", "id1", "bob" }, new[] { request.Metadata.resourceID, request.FileName, request.FileIdentifier, request.FileOwner });
            DeleteFileMessage delete = RoundTrip<DeleteFileMessage>(utility.createDeleteFileMessage("id1", "f.txt", "bob"));
            Assert.Equal(new[] { "id1", "f.txt", "bob" }, new[] { delete.FileIdentifier, delete.FileName, delete.Owner });

            // An empty Username leaves the element out entirely, so even the tag name is absent
            // from the XML.
            Assert.DoesNotContain("Username", utility.encode(utility.createGetSharedDataMessage("id1", "sess", "")));
            // The session argument sess becomes Metadata.resourceID.
            GetSharedDataMessage shared = RoundTrip<GetSharedDataMessage>(utility.createGetSharedDataMessage("id1", "sess", "bob"));
            Assert.Equal(new[] { "sess", "id1", "bob" }, new[] { shared.Metadata.resourceID, shared.FileIdentifier, shared.Username });
            GetSharedDataResultsMessage results = RoundTrip<GetSharedDataResultsMessage>(utility.createGetSharedDataResultsMessage("id1", "f.txt", new byte[] { 9 }, GetSharedDataStatusIndicator.FAILURE, "denied", "sess"));
            Assert.Equal(new object[] { "sess", "id1", "f.txt", (byte)9, GetSharedDataStatusIndicator.FAILURE, "denied" },
                new object[] { results.Metadata.resourceID, results.FileIdentifier, results.FileName, results.FileContent[0], results.GetSharedDataStatusIndicator, results.StatusMessage });
        }

        [Fact]
        public void SchedulerMessagesCarryTheirJobs()
        {
            XmlElement argument = new XmlDocument().CreateElement("argument");
            argument.InnerText = "x";
            // The task carries an arbitrary argument element, kept through its XmlAnyElement
            // array.
            string encoded = utility.encode(utility.createAddJobMessage("nightly", "p1", "Main", new[] { utility.createTask("t1", "Step", new[] { argument }) }, scheduleType.periodic, periodType.seconds, "5"));
            // The period element appears, so the builder sets periodSpecified; the serializer
            // omits period whenever that flag is false.
            Assert.Contains("<period>seconds</period>", encoded);
            job sent = ((AddJobMessage)utility.decode(encoded)).job;
            Assert.Equal(new[] { "nightly", "p1", "Main", "t1", "Step", "x", "5" },
                new[] { sent.jobname, sent.primaryTask.id, sent.primaryTask.classname, sent.tasks[0].id, sent.tasks[0].classname, sent.tasks[0].Any[0].InnerText, sent.schedule.periodInterval });

            // createJob parses job XML. The unknown extra element in primaryTask lands in Any, and
            // with no period element periodSpecified stays false.
            job read = utility.createJob("<job><jobname>j</jobname><primaryTask><id>p</id><extra>1</extra></primaryTask><schedule><scheduleType>cron</scheduleType><cronExpression>0 0 * * *</cronExpression></schedule></job>");
            Assert.Equal(new object[] { "j", "p", "extra", scheduleType.cron, "0 0 * * *", false },
                new object[] { read.jobname, read.primaryTask.id, read.primaryTask.Any[0].Name, read.schedule.scheduleType, read.schedule.cronExpression, read.schedule.periodSpecified });
            // The string form of createAddJobMessage parses the same way and wraps the job.
            Assert.Equal("j", ((AddJobMessage)utility.createAddJobMessage("<job><jobname>j</jobname></job>")).job.jobname);
            // A root element other than job makes the serializer throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => utility.createJob("<task><id>t</id></task>"));

            AddScanFileJobMessage scan = RoundTrip<AddScanFileJobMessage>(utility.createAddScanFileJobMessage("/in", fileType.document, 60));
            // fileName defaults to an empty string, which round-trips as empty, not null.
            Assert.Equal(new object[] { "SEARCH_SCAN_ASSISTANCE", "/in", fileType.document, 60, "" }, new object[] { scan.Metadata.MessageType, scan.folder, scan.fileType, scan.scanFrequency, scan.fileName });
        }

        [Fact]
        public void LookupMessagesKeepTheirResults()
        {
            LookupMessage lookup = RoundTrip<LookupMessage>(utility.createLookupMessage(LookupType.APPLICATION, "app"));
            Assert.Equal(new object[] { LookupType.APPLICATION, "app" }, new object[] { lookup.LookupType, lookup.name });
            // The first result's null exchange and route are omitted, and that must not shift the
            // second result's values.
            LookupResult[] sent = { utility.createLookupResult(ConnectionType.HTTP, "a", "http://a", null, null), utility.createLookupResult(ConnectionType.AMQP, "b", "amqp://b", "ex", "rt") };
            LookupResultMessage result = RoundTrip<LookupResultMessage>(utility.createLookupResultMessage(LookupType.SERVICE, sent));
            LookupResult second = result.LookupResult[1];
            Assert.Equal(new object[] { "LOOKUP_RESULT", "a", ConnectionType.AMQP, "b", "amqp://b", "ex", "rt" },
                new object[] { result.Metadata.MessageType, result.LookupResult[0].name, second.ConnectionType, second.name, second.serviceAddress, second.exchange, second.route });
        }

        [Fact]
        public void WebsocketMessagesGiveTheirJson()
        {
            // The fourth argument sets UserID. The result is kept as AspenMessage to show
            // getJsonFromMessage working from the base type.
            AspenMessage websocket = RoundTrip<WebsocketMessage>(utility.createWebsocketMessage("ch", "cn", "{\"a\":1}", "u1"));
            Assert.Equal("{\"a\":1}", utility.getJsonFromMessage(websocket));
            Assert.Equal("u1", ((WebsocketMessage)websocket).UserID);
            // A message of any other class gives null, not an exception.
            Assert.Null(utility.getJsonFromMessage(utility.createRunMessage("b1")));
            UserSessionTerminatedMessage terminated = RoundTrip<UserSessionTerminatedMessage>(utility.createUserSessionTerminatedMessage("ch", "cn", TerminationType.TIMEOUT));
            Assert.Equal(new object[] { "ch", "cn", TerminationType.TIMEOUT }, new object[] { terminated.ChannelID, terminated.ConnectionID, terminated.TerminationType });
        }

        [Fact]
        public void JsonBecomesAWebsocketMessage()
        {
            string json = "{\"ChannelID\":\"ch1\",\"ConnectionID\":\"cn1\",\"text\":\"hi\"}";
            // jsonToMessage copies ChannelID and ConnectionID out of the JSON and stamps
            // WEBSOCKET; UserID stays null because the JSON has none.
            WebsocketMessage message = Assert.IsType<WebsocketMessage>(utility.jsonToMessage(json));
            Assert.Equal(new[] { "ch1", "cn1", null, "WEBSOCKET" }, new[] { message.ChannelID, message.ConnectionID, message.UserID, message.Metadata.MessageType });
            // The whole JSON text is kept unchanged as JsonMessage, including the fields already
            // copied out.
            Assert.Equal(json, utility.getJsonFromMessage(message));
            // Malformed JSON surfaces as ArgumentException.
            Assert.Throws<ArgumentException>(() => utility.jsonToMessage("{not json"));
        }

        [Fact]
        public void AlertMessagesKeepTheirItems()
        {
            // An Unspecified-kind value is written without offset or Z, so it reads back equal.
            DateTime date = new DateTime(2026, 1, 2, 3, 4, 5);
            // The second item leaves out the alert ID and date, taking the builder's defaults;
            // only its title is checked after the round trip.
            AlertItem[] items = { utility.createAlertItem("bob", "Title", "Details", "app", "--x", "warn", true, "a1", date), utility.createAlertItem("bob", "Second", "", "app", "", "info", false) };
            AlertMessage alert = RoundTrip<AlertMessage>(utility.createAlertMessage(AlertActionType.Monitor, AlertType.Annunciator, "bob", items));
            AlertItem first = alert.AlertItems[0];
            Assert.Equal(new object[] { AlertActionType.Monitor, AlertType.Annunciator, "bob", "bob", "Title", "Details", "app", "--x", "warn", true, "a1", date, "Second" },
                new object[] { alert.AlertActionType, alert.AlertType, alert.Username, first.Username, first.Title, first.Details, first.App, first.AppArguments, first.IndicatorIcon, first.IsAcknowledged, first.AlertID, first.DateTime, alert.AlertItems[1].Title });
        }

        [Fact]
        public void UserAndAccessMessagesKeepTheirFields()
        {
            UserInformation[] users = { new UserInformation(), new UserInformation() };
            // createQueryUserMessage builds the class QueryUserRequest and stamps QUERY_USER.
            QueryUserRequest query = RoundTrip<QueryUserRequest>(utility.createQueryUserMessage("bo", "name"));
            Assert.Equal(new[] { "QUERY_USER", "bo", "name" }, new[] { query.Metadata.MessageType, query.Term, query.Field });
            QueryUserResults found = RoundTrip<QueryUserResults>(utility.createQueryUserResult("bo", "name", users));
            Assert.Equal(new object[] { "bo", "name", 2 }, new object[] { found.Term, found.Field, found.Results.Length });
            Assert.Equal("bob", RoundTrip<GetUserProfileByAccount>(utility.createGetUserProfileByAccountMessage("bob")).Account);
            // The argument order is admin flag, account, email, display name, roles, while the
            // expected array checks display name after email.
            GetUserProfileByAccountResult profile = RoundTrip<GetUserProfileByAccountResult>(utility.createGetUserProfileByAccountResultMessage(true, "bob", "b@x", "Bob", new[] { "admin", "user" }));
            Assert.Equal(new object[] { true, "bob", "b@x", "Bob", "user" }, new object[] { profile.IsAdmin, profile.Account, profile.UserEmail, profile.DisplayName, profile.Roles[1] });
            RequestAccessMessage access = RoundTrip<RequestAccessMessage>(utility.createRequestAccessMessage("bob"));
            Assert.Equal(new[] { "REQUEST_ACCESS", "bob" }, new[] { access.Metadata.MessageType, access.Author });
            Assert.True(RoundTrip<RequestAccessResultMessage>(utility.createRequestAccessResultMessage(true)).Result);
            // The term array keeps its order, so Term[1] is ann. The optional delta and
            // correlation arguments round-trip as given.
            ValidateUserMessage validate = RoundTrip<ValidateUserMessage>(utility.createValidateUserMessage("id1", new[] { "bob", "ann" }, "delta", "c1"));
            Assert.Equal(new[] { "id1", "ann", "delta", "c1" }, new[] { validate.FileIdentifier, validate.Term[1], validate.ModelDeltaData, validate.CorrelationID });
            ValidateUserResultMessage valid = RoundTrip<ValidateUserResultMessage>(utility.createValidateUserResultMessage("id1", users, "delta", "c1"));
            Assert.Equal(new object[] { "VALIDATE_USER_RESULT", "id1", 2, "delta", "c1" }, new object[] { valid.Metadata.MessageType, valid.FileIdentifier, valid.Result.Length, valid.ModelDeltaData, valid.CorrelationID });
            SolrCheckModelAccessMessage check = RoundTrip<SolrCheckModelAccessMessage>(utility.createSolrCheckModelAccessMessage("id1", users, "delta"));
            Assert.Equal(new object[] { "id1", 2, "delta" }, new object[] { check.FileIdentifier, check.User.Length, check.ModelDeltaData });
        }

        [Fact]
        public void MailMessagesKeepTheirAttachments()
        {
            // The first attachment leaves out the content ID, and the test expects an empty string
            // for it, not null.
            MailAttachment[] attachments = { utility.createMailAttachment("a.txt", new byte[] { 1 }), utility.createMailAttachment("b.png", new byte[] { 2 }, "img1") };
            MailMessage mail = RoundTrip<MailMessage>(utility.createMailMessage(true, "r@x", "t@x", "hi", "f@x", "c@x", "<p>body</p>", attachments));
            Assert.Equal(new object[] { true, "r@x", "t@x", "hi", "f@x", "c@x", "<p>body</p>" }, new object[] { mail.IsBodyHtml, mail.ReplyTo, mail.To, mail.Subject, mail.From, mail.CC, mail.Body });
            Assert.Equal(new object[] { "a.txt", (byte)1, "", "b.png", "img1" },
                new object[] { mail.Attachments[0].Name, mail.Attachments[0].Data[0], mail.Attachments[0].ContentID, mail.Attachments[1].Name, mail.Attachments[1].ContentID });
        }

        [Fact]
        public void SearchMessagesKeepTheirFields()
        {
            // The three strings map positionally to QueryString, Domain and UserName.
            SearchRequestMessage request = RoundTrip<SearchRequestMessage>(utility.createSearchRequestMessage("q", "d", "bob"));
            Assert.Equal(new[] { "q", "d", "bob" }, new[] { request.QueryString, request.Domain, request.UserName });
            SearchResultMessage result = RoundTrip<SearchResultMessage>(utility.createSearchResultMessage("data", "host"));
            Assert.Equal(new[] { "data", "host" }, new[] { result.Data, result.Host });
        }

        [Fact]
        public void RegistrationTakesStatusUrlFromTheConfigurations()
        {
            // statusURL is a reserved key: it moves into WebAppESBConfiguration and is left out of
            // otherConfigs, leaving only theme.
            Dictionary<string, string> configurations = new Dictionary<string, string> { { "statusURL", "http://s" }, { "theme", "dark" } };
            // The trailing arguments are isWebApp, application type, heartbeat hours, minutes and
            // seconds, then user roles.
            ApplicationRegistrationMessage registration = RoundTrip<ApplicationRegistrationMessage>(utility.createApplicationRegistrationMessage("app1", RegistrationType.REGISTER, "App", "http://a",
                new Dictionary<string, string> { { "icon", "<svg/>" } }, configurations, true, "web", 1, 2, 3, new Dictionary<string, string> { { "admin", "Admins" } }));
            WebAppESBConfiguration config = registration.WebAppESBConfiguration;
            Assert.Equal(new object[] { "app1", "App", "http://a", true, "http://s", "web", 1, 2, 3 },
                new object[] { registration.Metadata.resourceID, registration.title, registration.appURL, registration.isWebApp, config.statusURL, config.applicationType, config.hbHours, config.hbMinutes, config.hbSeconds });
            Assert.Equal("theme", Assert.Single(registration.otherConfigs).key);
            Assert.Equal(new[] { "icon", "<svg/>", "admin", "Admins" }, new[] { registration.svgIcons[0].key, registration.svgIcons[0].value, registration.userRoles[0].key, registration.userRoles[0].value });

            // An empty statusURL falls back to appURL; with that entry removed, otherConfigs is
            // empty, not null.
            ApplicationRegistrationMessage fallback = utility.createApplicationRegistrationMessage("app1", RegistrationType.UNREGISTER, "App", "http://a", null, new Dictionary<string, string> { { "statusURL", "" } }, true);
            Assert.Equal("http://a", fallback.WebAppESBConfiguration.statusURL);
            Assert.Empty(fallback.otherConfigs);
            // isWebApp defaults to false, and then no WebAppESBConfiguration is built even though
            // a statusURL is present.
            Assert.Null(utility.createApplicationRegistrationMessage("app1", RegistrationType.REGISTER, "App", "http://a", null, configurations).WebAppESBConfiguration);
        }

        [Fact]
        public void EncodeBytesWritesTheTextAsUtf8()
        {
            AspenMessage message = utility.createRunMessage("b1");
            string text = utility.encode(message);
            // encode returns .NET string text whose XML declaration names utf-16.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", text);
            byte[] bytes = utility.encodeBytes(message);
            // The first byte is '<', so encodeBytes writes no byte order mark.
            Assert.Equal((byte)'<', bytes[0]);
            // The bytes decode to exactly the encode text, utf-16 declaration included, even
            // though they are UTF-8.
            Assert.Equal(text, Encoding.UTF8.GetString(bytes));
        }

        [Fact]
        public void DecodeFallsBackForUnknownMessages()
        {
            // decode also accepts bytes. This is the first message of the test's fresh utility,
            // hence svc0.
            Assert.Equal("svc0", Assert.IsType<RunMessage>(utility.decode(utility.encodeBytes(utility.createRunMessage("b1")))).Metadata.messageID);
            // Changing the quoted xsi:type value names a class that no XmlInclude lists.
            string unknown = utility.encode(utility.createStopMessage("b1", "now")).Replace("\"StopMessage\"", "\"FutureMessage\"");
            // The unknown message still decodes: Metadata keeps the StopMessage header, svc1
            // included, and the one other child lands in Any.
            AspenMessageExtension extension = Assert.IsType<AspenMessageExtension>(utility.decode(unknown));
            Assert.Equal(new[] { "STOP", "svc1", "svc", "b1" }, new[] { extension.Metadata.MessageType, extension.Metadata.messageID, extension.Metadata.source, extension.Metadata.resourceID });
            XmlElement element = Assert.Single(extension.Any);
            Assert.Equal(new[] { "StopRequest", "now" }, new[] { element.Name, element.InnerText });
            // Text that is not XML throws XmlException from the parser.
            Assert.Throws<XmlException>(() => utility.decode("not xml"));
            // Well-formed XML with the wrong root element throws InvalidOperationException instead
            // of falling back to the extension class.
            Assert.Throws<InvalidOperationException>(() => utility.decode("<Other><Metadata /></Other>"));
        }
    }
}
