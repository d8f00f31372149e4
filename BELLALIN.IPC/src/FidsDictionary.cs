/*
 * Resolves a field id into the AbstractField subclass that represents it, and builds instances of
 * that class by reflection from a raw payload value. The constructor fills two dictionaries, and
 * afterwards they are only read. One table maps each id to a Type. The other marks ids whose
 * payload is a nested message and names that message's type. The indexer and ConstructField read
 * only the first table and IsEmbeddedMessageField reads only the second, so a decoder that needs
 * both the class and the nesting fact must call both. Both tables are instance fields, so every
 * new instance repeats all the registrations into its own pair of tables.
 */
using System;
using System.Collections.Generic;

using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Maps each field identifier to the class that represents it. A second table marks the ids
    /// whose payload is itself a message and gives that message's type. Both tables are filled only
    /// in the constructor, and nothing in this class changes them afterwards.
    /// </summary>
    public class FidsDictionary
    {
        /// <summary>
        /// Returns null for an unregistered id instead of throwing KeyNotFoundException. Callers
        /// should test the result before using it as a Type.
        /// </summary>
        public Type this[FID fid]
        {
            // The getter neither adds nor caches anything. It reads a table that only the
            // constructor writes, so repeated calls with the same id return the same Type object.
            get
            {
                // This test guards the indexer read below, because Dictionary's own indexer throws
                // KeyNotFoundException for a missing key. For example, an id that no constructor
                // line registers fails this test and the getter ends here.
                if (!_dictionary.ContainsKey(fid))
                {
                    // A null here and a null field from ConstructField for the same id come from
                    // the same missing entry, so the two members agree on which ids are unknown.
                    return null;
                }

                // The result is a Type, not an instance. For FID.embeddedMessage the constructor
                // stores typeof(EmbeddedMessageField). Building an object from the Type is left to
                // ConstructField.
                return _dictionary[fid];
            }
        }

        /// <summary>
        /// Returns true for every id registered in _embeddedMessageTypesDict, including those
        /// registered with NONE. Callers must rely on the return value rather than on msgType to
        /// decide whether a field carries a sub-message. msgType is NONE whenever the method
        /// returns false.
        /// </summary>
        public bool IsEmbeddedMessageField(FID fieldId, out MessageTypes msgType)
        {
            // msgType is an out parameter and must be assigned on every path, so it gets NONE
            // before the lookup.
            msgType = MessageTypes.NONE;
            // Only the embedded table is consulted, and the type table plays no part in the
            // answer. Traced: TeamsList._fid yields true with CisEventITeamData,
            // QueryAttribute._fid yields true with NONE, and an id that has only a type-table line
            // yields false with NONE.
            if (_embeddedMessageTypesDict.ContainsKey(fieldId))
            {
                // Replaces the NONE default with the stored value, which can itself be NONE for
                // the ids registered that way.
                msgType = _embeddedMessageTypesDict[fieldId];
                // Returning here skips the false path, so msgType keeps the value that was just
                // read.
                return true;
            }

            // Both unregistered ids and plain value ids reach this line. The method cannot tell
            // them apart, but the indexer can, since it returns a Type only for registered ids.
            return false;
        }

        /// <summary>
        /// Builds the field through its constructor that takes one argument of the data's runtime
        /// type. For an unknown id, field is left null and nothing is thrown. If the registered
        /// class has no matching constructor, Activator throws a MissingMethodException. An
        /// exception thrown inside the constructor reaches the caller wrapped in a
        /// TargetInvocationException.
        /// </summary>
        public void ConstructField(FID fieldId, object data, out AbstractField field)
        {
            // The out parameter is set first, so callers get null and not a stale value when the
            // id is not registered.
            field = null;

            // Unknown ids skip the reflection call entirely, so no exception is raised and field
            // stays the null set above. A known id is looked up twice: once in this test and once
            // on the next line.
            if (_dictionary.ContainsKey(fieldId))
            {
                // The table is written only in the constructor, so the key confirmed one line
                // earlier is still present and this read cannot throw. Activator.CreateInstance
                // with an argument array considers public instance constructors only. The
                // registered class therefore needs a public constructor taking one argument that
                // the payload can be passed to; a non-public one ends in MissingMethodException.
                Type fieldType = _dictionary[fieldId];
                // The "as" cast gives null instead of throwing when the registered type does not
                // derive from AbstractField. A null field can therefore mean either an unknown id
                // or a type of the wrong kind.
                field = Activator.CreateInstance(fieldType, new object[] { data }) as AbstractField;
            }
        }

        /// <summary>
        /// Every id that appears in _embeddedMessageTypesDict should also appear here. Otherwise
        /// IsEmbeddedMessageField reports the id as embedded while ConstructField returns null for
        /// it.
        /// </summary>
        readonly Dictionary<FID, Type> _dictionary = new Dictionary<FID, Type>();
        /// <summary>
        /// Holds only the embedded-message ids. An id missing here is treated as a plain value
        /// field, and an id mapped to NONE is embedded with no specific message type.
        /// </summary>
        readonly Dictionary<FID, MessageTypes> _embeddedMessageTypesDict = new Dictionary<FID, MessageTypes>();

        /// <summary>
        /// Each class contributes its own static _fid as the key, so a class's id is defined in one
        /// place only. Adding a new field type needs a line here, or the type cannot be built from
        /// a FID. Add a second line in the embedded table if its payload is a nested message.
        /// </summary>
        public FidsDictionary()
        {
            // This is the only entry keyed by an FID name rather than a class's _fid. It is
            // registered in both tables so it can be built as an EmbeddedMessageField and reported
            // as embedded.
            _dictionary[FID.embeddedMessage] = typeof(EmbeddedMessageField);
            // Registering NONE still makes IsEmbeddedMessageField return true for this id, so
            // being embedded and having a known message type are separate facts.
            _embeddedMessageTypesDict[FID.embeddedMessage] = MessageTypes.NONE;

            // Each key below is read from a class's static _fid. Reading that field runs the
            // class's static initialisation, if it has any, before the mapping is stored. An
            // exception thrown there surfaces from this constructor as a
            // TypeInitializationException.
            _dictionary[GenericServerId._fid] = typeof(GenericServerId);
            // GenericServerId and ServerId, like GenericServerType and ServerType, are separate
            // classes with separate lines. The indexer returns whichever class was registered for
            // the exact id asked for.
            _dictionary[GenericServerType._fid] = typeof(GenericServerType);
            _dictionary[ClientId._fid] = typeof(ClientId);
            _dictionary[ServerId._fid] = typeof(ServerId);
            _dictionary[ServerType._fid] = typeof(ServerType);
            _dictionary[IsClientTerminated._fid] = typeof(IsClientTerminated);
            _dictionary[BindID._fid] = typeof(BindID);
            // PrimaryConnectionServerAddress and ConnectionServerAddress are registered
            // independently, and each id is built through its own class.
            _dictionary[PrimaryConnectionServerAddress._fid] = typeof(PrimaryConnectionServerAddress);
            _dictionary[ConnectionServerAddress._fid] = typeof(ConnectionServerAddress);
            // The address-named classes from here to ReplyAddress are plain entries in the type
            // table. None of them has an embedded-table line, so IsEmbeddedMessageField returns
            // false for each unless its _fid equals an id registered as embedded.
            _dictionary[SourceAddress._fid] = typeof(SourceAddress);
            _dictionary[IpcSourceAddress._fid] = typeof(IpcSourceAddress);
            _dictionary[DestinationAddress._fid] = typeof(DestinationAddress);
            _dictionary[SenderAddress._fid] = typeof(SenderAddress);
            _dictionary[AgentAddress._fid] = typeof(AgentAddress);
            _dictionary[CallerMediaAddress._fid] = typeof(CallerMediaAddress);
            _dictionary[AgentInteractionServerAddress._fid] = typeof(AgentInteractionServerAddress);
            _dictionary[MMS_Address._fid] = typeof(MMS_Address);
            _dictionary[AgentTransferingAddress._fid] = typeof(AgentTransferingAddress);
            _dictionary[IpcRegisteredAddress._fid] = typeof(IpcRegisteredAddress);
            _dictionary[AgentTransferAddress._fid] = typeof(AgentTransferAddress);
            _dictionary[ReplyAddress._fid] = typeof(ReplyAddress);
            // Assignments use the indexer, so if two field classes share the same _fid, the later
            // line silently replaces the earlier mapping and no exception is raised.
            _dictionary[IsFinalMessage._fid] = typeof(IsFinalMessage);
            // A long run of registrations without embedded-table lines starts here. For these ids
            // the indexer gives the class, and IsEmbeddedMessageField gives false with NONE, as
            // long as no embedded line uses the same id.
            _dictionary[PutOnHold._fid] = typeof(PutOnHold);
            _dictionary[IsTransfer._fid] = typeof(IsTransfer);
            _dictionary[IsMonitor._fid] = typeof(IsMonitor);
            _dictionary[IsEmailFieldsModified._fid] = typeof(IsEmailFieldsModified);
            _dictionary[EmptyReplyTo._fid] = typeof(EmptyReplyTo);
            _dictionary[EmptyToRecipients._fid] = typeof(EmptyToRecipients);
            _dictionary[EmptyCcRecipients._fid] = typeof(EmptyCcRecipients);
            _dictionary[EmptyBccRecipients._fid] = typeof(EmptyBccRecipients);
            _dictionary[NoRemoveMonitor._fid] = typeof(NoRemoveMonitor);
            _dictionary[isIncomingCall._fid] = typeof(isIncomingCall);
            _dictionary[IsCancelTransfer._fid] = typeof(IsCancelTransfer);
            _dictionary[IsCallToAgent._fid] = typeof(IsCallToAgent);
            _dictionary[IsCircuitSwitched._fid] = typeof(IsCircuitSwitched);
            _dictionary[IsPhoneOnly._fid] = typeof(IsPhoneOnly);
            _dictionary[DisableWrapUpTimeOut._fid] = typeof(DisableWrapUpTimeOut);
            _dictionary[IsAgentInitiatesPDSCall._fid] = typeof(IsAgentInitiatesPDSCall);
            _dictionary[HideAniFromAgent._fid] = typeof(HideAniFromAgent);
            _dictionary[HoldNotSupported._fid] = typeof(HoldNotSupported);
            _dictionary[TransferNotSupported._fid] = typeof(TransferNotSupported);
            _dictionary[PassThruRTPTimeStamps._fid] = typeof(PassThruRTPTimeStamps);
            _dictionary[SubmitForRouting._fid] = typeof(SubmitForRouting);
            _dictionary[IsVoiceMail._fid] = typeof(IsVoiceMail);
            _dictionary[IsStoreVoiceMailToDB._fid] = typeof(IsStoreVoiceMailToDB);
            _dictionary[IsPersonalVoiceMail._fid] = typeof(IsPersonalVoiceMail);
            _dictionary[IsTerminateCall._fid] = typeof(IsTerminateCall);
            _dictionary[IsConference._fid] = typeof(IsConference);
            _dictionary[DisconnectMediaOnly._fid] = typeof(DisconnectMediaOnly);
            _dictionary[ForceLateMedia._fid] = typeof(ForceLateMedia);
            _dictionary[IsRemoveSkills._fid] = typeof(IsRemoveSkills);
            _dictionary[IsConferenceLeg._fid] = typeof(IsConferenceLeg);
            _dictionary[IsMessageToSupervisor._fid] = typeof(IsMessageToSupervisor);
            _dictionary[IsAnswerScriptRun._fid] = typeof(IsAnswerScriptRun);
            _dictionary[IsListenOnly._fid] = typeof(IsListenOnly);
            _dictionary[MediaStreamIsRecorded._fid] = typeof(MediaStreamIsRecorded);
            _dictionary[DoneInIVR._fid] = typeof(DoneInIVR);
            _dictionary[Handled._fid] = typeof(Handled);
            _dictionary[IsInServiceLevel._fid] = typeof(IsInServiceLevel);
            _dictionary[AbandonedWhileOnHold._fid] = typeof(AbandonedWhileOnHold);
            _dictionary[AbandonedWhileInQueue._fid] = typeof(AbandonedWhileInQueue);
            _dictionary[IsCallOut._fid] = typeof(IsCallOut);
            _dictionary[AgentState._fid] = typeof(AgentState);
            _dictionary[IsPredictiveCall._fid] = typeof(IsPredictiveCall);
            _dictionary[ForceAgentLogon._fid] = typeof(ForceAgentLogon);
            _dictionary[ForceAgentLogoff._fid] = typeof(ForceAgentLogoff);
            _dictionary[IsAgentInCommFault._fid] = typeof(IsAgentInCommFault);
            _dictionary[SubscribeToRouting._fid] = typeof(SubscribeToRouting);
            _dictionary[SubscribeToReporting._fid] = typeof(SubscribeToReporting);
            _dictionary[IsBroadcasting._fid] = typeof(IsBroadcasting);
            // Recording, SelectiveRecording, ShowRecording and ScreenRecording are four
            // independent mappings. No entry is derived from another, so each related field needs
            // its own line.
            _dictionary[Recording._fid] = typeof(Recording);
            _dictionary[SelectiveRecording._fid] = typeof(SelectiveRecording);
            _dictionary[ShowRecording._fid] = typeof(ShowRecording);
            _dictionary[ScreenRecording._fid] = typeof(ScreenRecording);
            _dictionary[CallWasQueued._fid] = typeof(CallWasQueued);
            _dictionary[CampOnMonitoring._fid] = typeof(CampOnMonitoring);
            _dictionary[IsJalvarexConnector._fid] = typeof(IsJalvarexConnector);
            _dictionary[IsDirectInwardDial._fid] = typeof(IsDirectInwardDial);
            _dictionary[IsMusicOnHold._fid] = typeof(IsMusicOnHold);
            _dictionary[IsCallRejectedScript._fid] = typeof(IsCallRejectedScript);
            _dictionary[MusicWhileWaitingForAgent._fid] = typeof(MusicWhileWaitingForAgent);
            _dictionary[IsDirectRTP._fid] = typeof(IsDirectRTP);
            _dictionary[IsDeferAvailable._fid] = typeof(IsDeferAvailable);
            _dictionary[QueueOverflow._fid] = typeof(QueueOverflow);
            _dictionary[ArrivalTimeBiasSetByScript._fid] = typeof(ArrivalTimeBiasSetByScript);
            _dictionary[IsPDIVREnabled._fid] = typeof(IsPDIVREnabled);
            _dictionary[IsCallRejected._fid] = typeof(IsCallRejected);
            _dictionary[IsCallConnected._fid] = typeof(IsCallConnected);
            _dictionary[IsPreviewCall._fid] = typeof(IsPreviewCall);
            _dictionary[IsPredictiveAgent._fid] = typeof(IsPredictiveAgent);
            _dictionary[IsPredictiveData._fid] = typeof(IsPredictiveData);
            _dictionary[IsRemoveFromCampaign._fid] = typeof(IsRemoveFromCampaign);
            _dictionary[IsTransferToSystem._fid] = typeof(IsTransferToSystem);
            _dictionary[IsDeleted._fid] = typeof(IsDeleted);
            _dictionary[IsAttendable._fid] = typeof(IsAttendable);
            _dictionary[IsParameterAccepted._fid] = typeof(IsParameterAccepted);
            // Name and id variants of one concept are separate keys, for example EntryPointName
            // and EntryPointId here, and CallSetId and CallSetName or TenantName and TenantId
            // further down. Constructing one never produces the other's class.
            _dictionary[EntryPointName._fid] = typeof(EntryPointName);
            _dictionary[EntryPointId._fid] = typeof(EntryPointId);
            _dictionary[isDPSAgent._fid] = typeof(isDPSAgent);
            _dictionary[DisableCSAReUseMediaLeg._fid] = typeof(DisableCSAReUseMediaLeg);
            _dictionary[IsSecondInstanceExists._fid] = typeof(IsSecondInstanceExists);
            _dictionary[DPSRefreshLogon._fid] = typeof(DPSRefreshLogon);
            _dictionary[CallerName._fid] = typeof(CallerName);
            _dictionary[CallerUrl._fid] = typeof(CallerUrl);
            _dictionary[CallerMessage._fid] = typeof(CallerMessage);
            _dictionary[CallRef._fid] = typeof(CallRef);
            _dictionary[MMS_MailServer._fid] = typeof(MMS_MailServer);
            _dictionary[MMS_MailBox._fid] = typeof(MMS_MailBox);
            _dictionary[MMS_MailMsgId._fid] = typeof(MMS_MailMsgId);
            _dictionary[AgentFirstName._fid] = typeof(AgentFirstName);
            _dictionary[AgentLastName._fid] = typeof(AgentLastName);
            _dictionary[AgentFullName._fid] = typeof(AgentFullName);
            _dictionary[AgentTimeZoneId._fid] = typeof(AgentTimeZoneId);
            _dictionary[AgentTimeZoneOffset._fid] = typeof(AgentTimeZoneOffset);
            _dictionary[SegmentDescription._fid] = typeof(SegmentDescription);
            _dictionary[LogData._fid] = typeof(LogData);
            _dictionary[RequestDescription._fid] = typeof(RequestDescription);
            _dictionary[RequestAnnotation._fid] = typeof(RequestAnnotation);
            _dictionary[SkillName._fid] = typeof(SkillName);
            _dictionary[CallStateName._fid] = typeof(CallStateName);
            _dictionary[WrapupData._fid] = typeof(WrapupData);
            _dictionary[AgentMediaIPAddress._fid] = typeof(AgentMediaIPAddress);
            _dictionary[CallOutMediaAddress._fid] = typeof(CallOutMediaAddress);
            _dictionary[CallSetId._fid] = typeof(CallSetId);
            _dictionary[CallSetName._fid] = typeof(CallSetName);
            _dictionary[TcsIpLinkAddress._fid] = typeof(TcsIpLinkAddress);
            _dictionary[Password._fid] = typeof(Password);
            _dictionary[DomainName._fid] = typeof(DomainName);
            _dictionary[NewPassword._fid] = typeof(NewPassword);
            _dictionary[CountryCode._fid] = typeof(CountryCode);
            _dictionary[AreaCode._fid] = typeof(AreaCode);
            _dictionary[TenantName._fid] = typeof(TenantName);
            _dictionary[AccountName._fid] = typeof(AccountName);
            _dictionary[OutDialingAddress._fid] = typeof(OutDialingAddress);
            _dictionary[SrcAgentFirstName._fid] = typeof(SrcAgentFirstName);
            _dictionary[SrcAgentLastName._fid] = typeof(SrcAgentLastName);
            // DstAgentLastName is registered before DstAgentFirstName, the reverse of the Src pair
            // above. Order has no effect on lookups, because each line writes its own key unless
            // two _fid values coincide.
            _dictionary[DstAgentLastName._fid] = typeof(DstAgentLastName);
            _dictionary[DstAgentFirstName._fid] = typeof(DstAgentFirstName);
            _dictionary[CampaignName._fid] = typeof(CampaignName);
            _dictionary[NowDisconnected._fid] = typeof(NowDisconnected);
            _dictionary[IdentifyCTI._fid] = typeof(IdentifyCTI);
            _dictionary[IpcAddressNameport._fid] = typeof(IpcAddressNameport);
            _dictionary[CallerOptionalParameterName._fid] = typeof(CallerOptionalParameterName);
            _dictionary[CallerOptionalParameterValue._fid] = typeof(CallerOptionalParameterValue);
            _dictionary[CallerANI._fid] = typeof(CallerANI);
            _dictionary[CallerDNIS._fid] = typeof(CallerDNIS);
            _dictionary[CallerCALLERID._fid] = typeof(CallerCALLERID);
            _dictionary[CallerDISPLAYNAME._fid] = typeof(CallerDISPLAYNAME);
            _dictionary[CallerIVRDIGITS._fid] = typeof(CallerIVRDIGITS);
            _dictionary[CallerIPAddress._fid] = typeof(CallerIPAddress);
            _dictionary[IpcApplicationName._fid] = typeof(IpcApplicationName);
            _dictionary[GroupName._fid] = typeof(GroupName);
            _dictionary[AgentName._fid] = typeof(AgentName);
            // Several call-identifier classes get their own line: CallIdString here, and
            // CompatibleCallId, ActualCallID and CallID later. The indexer returns exactly the
            // class registered for the id given.
            _dictionary[CallIdString._fid] = typeof(CallIdString);
            _dictionary[CollaborationServerIPAddress._fid] = typeof(CollaborationServerIPAddress);
            _dictionary[LedBrowserLastNavigatedURL._fid] = typeof(LedBrowserLastNavigatedURL);
            _dictionary[CallWasEscalated._fid] = typeof(CallWasEscalated);
            _dictionary[MessageURL._fid] = typeof(MessageURL);
            _dictionary[FolderName._fid] = typeof(FolderName);
            _dictionary[OriginalName._fid] = typeof(OriginalName);
            _dictionary[CallOutAddress._fid] = typeof(CallOutAddress);
            _dictionary[AgentDescription._fid] = typeof(AgentDescription);
            _dictionary[TransactionIdentifier._fid] = typeof(TransactionIdentifier);
            _dictionary[ExchangeMessageID._fid] = typeof(ExchangeMessageID);
            _dictionary[ExchangeMessageStoreID._fid] = typeof(ExchangeMessageStoreID);
            _dictionary[CFMNotificationList._fid] = typeof(CFMNotificationList);
            _dictionary[AgentUnavailableReasonString._fid] = typeof(AgentUnavailableReasonString);
            _dictionary[CallOutMediaSourceAddress._fid] = typeof(CallOutMediaSourceAddress);
            // EMailAddressFrom, EMailAddressTo, EMailAddressCc and EMailAddressBcc are plain
            // type-table entries. The EmailFrom, EmailTo, EmailCc and EmailBCc classes registered
            // later also appear in the embedded table, each with a message type.
            _dictionary[EMailAddressFrom._fid] = typeof(EMailAddressFrom);
            _dictionary[EMailAddressTo._fid] = typeof(EMailAddressTo);
            _dictionary[EMailAddressCc._fid] = typeof(EMailAddressCc);
            _dictionary[EMailAddressBcc._fid] = typeof(EMailAddressBcc);
            _dictionary[ApplicationName._fid] = typeof(ApplicationName);
            _dictionary[AgentConfiguredMediaDeliveryAddress._fid] = typeof(AgentConfiguredMediaDeliveryAddress);
            _dictionary[CallRouteInfo._fid] = typeof(CallRouteInfo);
            _dictionary[EMailURL._fid] = typeof(EMailURL);
            _dictionary[EMailHistory._fid] = typeof(EMailHistory);
            _dictionary[HistoryTrackingXML._fid] = typeof(HistoryTrackingXML);
            _dictionary[MailState._fid] = typeof(MailState);
            _dictionary[EMailSubject._fid] = typeof(EMailSubject);
            _dictionary[EMailBody._fid] = typeof(EMailBody);
            _dictionary[FolderToStoreVoiceMail._fid] = typeof(FolderToStoreVoiceMail);
            _dictionary[VmGreetingRecordingFileName._fid] = typeof(VmGreetingRecordingFileName);
            _dictionary[MediaChannelName._fid] = typeof(MediaChannelName);
            _dictionary[PlayURL._fid] = typeof(PlayURL);
            _dictionary[ScriptName._fid] = typeof(ScriptName);
            _dictionary[BlockName._fid] = typeof(BlockName);
            _dictionary[BlockParameter._fid] = typeof(BlockParameter);
            _dictionary[PAssertId._fid] = typeof(PAssertId);
            _dictionary[PAssertContext._fid] = typeof(PAssertContext);
            _dictionary[PAssertIdTel._fid] = typeof(PAssertIdTel);
            _dictionary[PAssertContextTel._fid] = typeof(PAssertContextTel);
            _dictionary[Privacy._fid] = typeof(Privacy);
            _dictionary[PaniOperatorCode._fid] = typeof(PaniOperatorCode);
            _dictionary[PaniAccessType._fid] = typeof(PaniAccessType);
            _dictionary[PaniLocalCode._fid] = typeof(PaniLocalCode);
            _dictionary[MediaCallIdentifier._fid] = typeof(MediaCallIdentifier);
            // MediaTypesList has List in its name but no embedded-table line, so it is reported as
            // not embedded. TeamsList, SkillsList and ItemsList, by contrast, do have such a line.
            _dictionary[MediaTypesList._fid] = typeof(MediaTypesList);
            _dictionary[MediaLocalAddress._fid] = typeof(MediaLocalAddress);
            _dictionary[MediaRemoteAddress._fid] = typeof(MediaRemoteAddress);
            _dictionary[SupportedMediaTypes._fid] = typeof(SupportedMediaTypes);
            _dictionary[TenantId._fid] = typeof(TenantId);
            _dictionary[FolderId._fid] = typeof(FolderId);
            _dictionary[OriginalFolderId._fid] = typeof(OriginalFolderId);
            _dictionary[SegmentId._fid] = typeof(SegmentId);
            _dictionary[CodecId._fid] = typeof(CodecId);
            _dictionary[FrameRate._fid] = typeof(FrameRate);
            _dictionary[DialingPlanError._fid] = typeof(DialingPlanError);
            _dictionary[LoggingMessageSendCounter._fid] = typeof(LoggingMessageSendCounter);
            _dictionary[RoutingPriority._fid] = typeof(RoutingPriority);
            _dictionary[VoiceMailCounter._fid] = typeof(VoiceMailCounter);
            _dictionary[ProtocolDisconnectCode._fid] = typeof(ProtocolDisconnectCode);
            _dictionary[AgentPriority._fid] = typeof(AgentPriority);
            // SkillCondition, RequiredSkillLevel, MaxSkillLevel, MinSkillLevel and SkillId are
            // plain entries. The nested skill data is the separate SkillsList field registered
            // later.
            _dictionary[SkillCondition._fid] = typeof(SkillCondition);
            _dictionary[RequiredSkillLevel._fid] = typeof(RequiredSkillLevel);
            _dictionary[MaxSkillLevel._fid] = typeof(MaxSkillLevel);
            _dictionary[MinSkillLevel._fid] = typeof(MinSkillLevel);
            _dictionary[SkillId._fid] = typeof(SkillId);
            _dictionary[NumberOfHandlingAgents._fid] = typeof(NumberOfHandlingAgents);
            _dictionary[WrapupCode._fid] = typeof(WrapupCode);
            _dictionary[MediaSpecificCallData._fid] = typeof(MediaSpecificCallData);
            // CallStateId here and CallStateID further down are different classes, each keyed by
            // its own _fid. For any single id the indexer returns only one Type.
            _dictionary[CallStateId._fid] = typeof(CallStateId);
            _dictionary[ConnectionServerId._fid] = typeof(ConnectionServerId);
            _dictionary[TrunkId._fid] = typeof(TrunkId);
            _dictionary[EventId._fid] = typeof(EventId);
            _dictionary[AgentInteractionServerID._fid] = typeof(AgentInteractionServerID);
            _dictionary[AccountId._fid] = typeof(AccountId);
            _dictionary[PSTNLineState._fid] = typeof(PSTNLineState);
            _dictionary[PSTNLineType._fid] = typeof(PSTNLineType);
            _dictionary[CallStateID._fid] = typeof(CallStateID);
            _dictionary[ServiceName._fid] = typeof(ServiceName);
            _dictionary[MMS_Id._fid] = typeof(MMS_Id);
            _dictionary[PingInterval._fid] = typeof(PingInterval);
            _dictionary[ConnectionRequestId._fid] = typeof(ConnectionRequestId);
            _dictionary[TrunkGroupID._fid] = typeof(TrunkGroupID);
            _dictionary[OperationalStatus._fid] = typeof(OperationalStatus);
            _dictionary[RescheduleCounter._fid] = typeof(RescheduleCounter);
            _dictionary[ImmediateDialing._fid] = typeof(ImmediateDialing);
            _dictionary[CallBackWithAttachment._fid] = typeof(CallBackWithAttachment);
            _dictionary[PDSNumberOfTrunks._fid] = typeof(PDSNumberOfTrunks);
            _dictionary[CallsPerSecond._fid] = typeof(CallsPerSecond);
            _dictionary[CallerIvrDisconnectReason._fid] = typeof(CallerIvrDisconnectReason);
            _dictionary[HangupReason._fid] = typeof(HangupReason);
            _dictionary[OnHoldCounter._fid] = typeof(OnHoldCounter);
            _dictionary[TransferCounter._fid] = typeof(TransferCounter);
            _dictionary[RingCounter._fid] = typeof(RingCounter);
            _dictionary[OnHoldTime._fid] = typeof(OnHoldTime);
            _dictionary[TalkTime._fid] = typeof(TalkTime);
            _dictionary[InQueueTime._fid] = typeof(InQueueTime);
            _dictionary[CallerLanguageID._fid] = typeof(CallerLanguageID);
            _dictionary[IpcApplicationInstance._fid] = typeof(IpcApplicationInstance);
            _dictionary[IpcApplicationIpAddress._fid] = typeof(IpcApplicationIpAddress);
            _dictionary[IpcApplicationIpPort._fid] = typeof(IpcApplicationIpPort);
            _dictionary[IpcApplicationActive._fid] = typeof(IpcApplicationActive);
            _dictionary[IpcApplicationStatus._fid] = typeof(IpcApplicationStatus);
            _dictionary[ConnectRetryCount._fid] = typeof(ConnectRetryCount);
            _dictionary[ConnectFailed._fid] = typeof(ConnectFailed);
            _dictionary[PriorityCode._fid] = typeof(PriorityCode);
            _dictionary[PredictiveDialingServerID._fid] = typeof(PredictiveDialingServerID);
            _dictionary[CampaignId._fid] = typeof(CampaignId);
            _dictionary[CampaignStatus._fid] = typeof(CampaignStatus);
            _dictionary[DetectionTimeout._fid] = typeof(DetectionTimeout);
            _dictionary[AgentPDDispositionCode._fid] = typeof(AgentPDDispositionCode);
            _dictionary[JalvarexCallIntegrationServerID._fid] = typeof(JalvarexCallIntegrationServerID);
            _dictionary[PDSRingTimeout._fid] = typeof(PDSRingTimeout);
            _dictionary[AgentCallCount._fid] = typeof(AgentCallCount);
            _dictionary[OptionalParameterId._fid] = typeof(OptionalParameterId);
            _dictionary[PreviousCampaignStatus._fid] = typeof(PreviousCampaignStatus);
            _dictionary[DestinationServerID._fid] = typeof(DestinationServerID);
            _dictionary[ApplicationId._fid] = typeof(ApplicationId);
            _dictionary[ContactId._fid] = typeof(ContactId);
            _dictionary[EMailAgedRefCount._fid] = typeof(EMailAgedRefCount);
            _dictionary[HistoryTrackingLength._fid] = typeof(HistoryTrackingLength);
            _dictionary[ThreadID._fid] = typeof(ThreadID);
            _dictionary[CISApplicationId._fid] = typeof(CISApplicationId);
            _dictionary[WrapupTime._fid] = typeof(WrapupTime);
            _dictionary[MediaChannelDirection._fid] = typeof(MediaChannelDirection);
            _dictionary[MediaChannelCapabiltyType._fid] = typeof(MediaChannelCapabiltyType);
            _dictionary[CampaignMode._fid] = typeof(CampaignMode);
            _dictionary[AgentAvailableRoutingMode._fid] = typeof(AgentAvailableRoutingMode);
            _dictionary[AgentUnavailableRoutingMode._fid] = typeof(AgentUnavailableRoutingMode);
            _dictionary[AgentLoggedOffRoutingMode._fid] = typeof(AgentLoggedOffRoutingMode);
            _dictionary[AgentBusyRoutingMode._fid] = typeof(AgentBusyRoutingMode);
            _dictionary[ReleasePendingTimeout._fid] = typeof(ReleasePendingTimeout);
            _dictionary[DPSServerId._fid] = typeof(DPSServerId);
            // The global-id classes from here on are each registered on their own line.
            // SrcAgentGlobalId and SourceAgentGlobalId are separate classes and separate keys in
            // this table.
            _dictionary[AgentGlobalId._fid] = typeof(AgentGlobalId);
            _dictionary[WhisperToAgentGlobalId._fid] = typeof(WhisperToAgentGlobalId);
            _dictionary[AgentTransferingGlobalId._fid] = typeof(AgentTransferingGlobalId);
            _dictionary[SourceAgentGlobalId._fid] = typeof(SourceAgentGlobalId);
            _dictionary[StreamId._fid] = typeof(StreamId);
            _dictionary[SrcAgentGlobalId._fid] = typeof(SrcAgentGlobalId);
            _dictionary[DestinationAgentId._fid] = typeof(DestinationAgentId);
            _dictionary[DstAgentGlobalId._fid] = typeof(DstAgentGlobalId);
            _dictionary[CompatibleCallId._fid] = typeof(CompatibleCallId);
            _dictionary[AcomOriginatingCallID._fid] = typeof(AcomOriginatingCallID);
            _dictionary[CampaignGlobalId._fid] = typeof(CampaignGlobalId);
            _dictionary[LoggingMessageID._fid] = typeof(LoggingMessageID);
            _dictionary[QueueChangeSeqNum._fid] = typeof(QueueChangeSeqNum);
            _dictionary[QueueOfferedReason._fid] = typeof(QueueOfferedReason);
            _dictionary[ConferenceController._fid] = typeof(ConferenceController);
            _dictionary[ActualCallID._fid] = typeof(ActualCallID);
            _dictionary[DPSConversationId._fid] = typeof(DPSConversationId);
            _dictionary[CallID._fid] = typeof(CallID);
            _dictionary[MediaStreamType._fid] = typeof(MediaStreamType);
            _dictionary[OutdialingProgressType._fid] = typeof(OutdialingProgressType);
            _dictionary[ChangeItemStateBehavior._fid] = typeof(ChangeItemStateBehavior);
            _dictionary[CallArrivalTime._fid] = typeof(CallArrivalTime);
            _dictionary[CallTerminatedTime._fid] = typeof(CallTerminatedTime);
            _dictionary[CallDirectionType._fid] = typeof(CallDirectionType);
            _dictionary[IpcUserCommand._fid] = typeof(IpcUserCommand);
            _dictionary[IpcUserArgument._fid] = typeof(IpcUserArgument);
            _dictionary[IpcUserValue._fid] = typeof(IpcUserValue);
            _dictionary[ErrorMessage._fid] = typeof(ErrorMessage);
            _dictionary[SkipSubscription._fid] = typeof(SkipSubscription);
            _dictionary[ConfigChangeType._fid] = typeof(ConfigChangeType);
            _dictionary[Identity._fid] = typeof(Identity);
            _dictionary[ConfigId._fid] = typeof(ConfigId);
            _dictionary[NotificationId._fid] = typeof(NotificationId);
            _dictionary[IpcMessageId._fid] = typeof(IpcMessageId);
            _dictionary[Query._fid] = typeof(Query);
            // QueryAttribute needs both this type-table line and the embedded line that follows.
            // With only this line, the indexer and ConstructField would still work, but
            // IsEmbeddedMessageField would return false.
            _dictionary[QueryAttribute._fid] = typeof(QueryAttribute);
            // Registered as embedded but with NONE, so it counts as embedded without a fixed
            // message type.
            _embeddedMessageTypesDict[QueryAttribute._fid] = MessageTypes.NONE;
            // AttributeName and Attribute_Name are two different classes with two registrations,
            // and both are plain entries.
            _dictionary[AttributeName._fid] = typeof(AttributeName);
            _dictionary[AttributeType._fid] = typeof(AttributeType);
            _dictionary[AttributeValue._fid] = typeof(AttributeValue);
            _dictionary[AttributeOldValue._fid] = typeof(AttributeOldValue);
            _dictionary[AttributeSize._fid] = typeof(AttributeSize);
            _dictionary[Attribute_Name._fid] = typeof(Attribute_Name);
            _dictionary[StatementId._fid] = typeof(StatementId);
            _dictionary[ClientIp._fid] = typeof(ClientIp);
            _dictionary[ClientHost._fid] = typeof(ClientHost);
            _dictionary[ClientInfo._fid] = typeof(ClientInfo);
            _dictionary[ClientType._fid] = typeof(ClientType);
            _dictionary[ErrorStatusCode._fid] = typeof(ErrorStatusCode);
            _dictionary[AuditTrailEnabled._fid] = typeof(AuditTrailEnabled);
            _dictionary[ScriptableMark._fid] = typeof(ScriptableMark);
            _dictionary[MessageCreationTime._fid] = typeof(MessageCreationTime);
            _dictionary[SendReceiveTime._fid] = typeof(SendReceiveTime);
            _dictionary[Response._fid] = typeof(Response);
            _dictionary[Separator._fid] = typeof(Separator);
            // ConstructField builds a ConfigQuery from the raw payload exactly as it builds a
            // plain field. The embedded marker on the next line does not change how the object is
            // constructed here.
            _dictionary[ConfigQuery._fid] = typeof(ConfigQuery);
            // Also embedded with NONE, like QueryAttribute above.
            _embeddedMessageTypesDict[ConfigQuery._fid] = MessageTypes.NONE;
            _dictionary[InitializationDepth._fid] = typeof(InitializationDepth);
            _dictionary[IsAddressingExtentionPresent._fid] = typeof(IsAddressingExtentionPresent);
            _dictionary[HashDbStructure._fid] = typeof(HashDbStructure);
            _dictionary[HashDataStructure._fid] = typeof(HashDataStructure);
            _dictionary[HashDataRelations._fid] = typeof(HashDataRelations);
            _dictionary[DataStructure._fid] = typeof(DataStructure);
            _dictionary[DbStructure._fid] = typeof(DbStructure);
            _dictionary[DataRelations._fid] = typeof(DataRelations);
            // The DbErrorInfo entries are eight separate plain fields rather than one nested
            // message. None of them appears in the embedded table.
            _dictionary[DbErrorInfoHRError._fid] = typeof(DbErrorInfoHRError);
            _dictionary[DbErrorInfoHRESULT._fid] = typeof(DbErrorInfoHRESULT);
            _dictionary[DbErrorInfoSource._fid] = typeof(DbErrorInfoSource);
            _dictionary[DbErrorInfoDescription._fid] = typeof(DbErrorInfoDescription);
            _dictionary[DbErrorInfoSQLNativeError._fid] = typeof(DbErrorInfoSQLNativeError);
            _dictionary[DbErrorInfoSQLErrorDescription._fid] = typeof(DbErrorInfoSQLErrorDescription);
            _dictionary[DbErrorInfoHelpFile._fid] = typeof(DbErrorInfoHelpFile);
            _dictionary[DbErrorInfoHelpContext._fid] = typeof(DbErrorInfoHelpContext);
            _dictionary[ResultTable._fid] = typeof(ResultTable);
            _dictionary[ResultMessage._fid] = typeof(ResultMessage);
            _dictionary[RecordingCallInfo._fid] = typeof(RecordingCallInfo);
            // TeamID is a plain entry, while TeamsList, registered just after, is also marked
            // embedded. The singular and list forms therefore give different answers from
            // IsEmbeddedMessageField.
            _dictionary[GroupID._fid] = typeof(GroupID);
            _dictionary[TeamID._fid] = typeof(TeamID);
            _dictionary[TeamsList._fid] = typeof(TeamsList);
            // Entries from here on name a concrete message type. A caller can use it to pick how
            // to decode the nested payload.
            _embeddedMessageTypesDict[TeamsList._fid] = MessageTypes.CisEventITeamData;
            _dictionary[FoldersList._fid] = typeof(FoldersList);
            // Each embedded pair is written as the type-table line first and the embedded line
            // second. This keeps every embedded id next to the class that ConstructField builds
            // for it.
            _embeddedMessageTypesDict[FoldersList._fid] = MessageTypes.CisEventIFolderData;
            _dictionary[ItemAgentTagging._fid] = typeof(ItemAgentTagging);
            // ItemAgentTagging is tied to CisEventIAssignment rather than to a type with a tagging
            // name. The embedded table is the only place that links this id to that message type.
            _embeddedMessageTypesDict[ItemAgentTagging._fid] = MessageTypes.CisEventIAssignment;
            _dictionary[ItemTagging._fid] = typeof(ItemTagging);
            _embeddedMessageTypesDict[ItemTagging._fid] = MessageTypes.CisEventITagging;
            _dictionary[CallStateTimeout._fid] = typeof(CallStateTimeout);
            _dictionary[InQueueTimeout._fid] = typeof(InQueueTimeout);
            _dictionary[CISSessionId._fid] = typeof(CISSessionId);
            _dictionary[CISVersionId._fid] = typeof(CISVersionId);
            _dictionary[CISKeepAlive._fid] = typeof(CISKeepAlive);
            _dictionary[CISMaskEvent._fid] = typeof(CISMaskEvent);
            _dictionary[CISIsSnapshotRequired._fid] = typeof(CISIsSnapshotRequired);
            _dictionary[CISReasonCode._fid] = typeof(CISReasonCode);
            // NONE entries also sit among ids that have concrete message types, here and again for
            // CISMaskEvents. The stored value therefore has to be checked per id, not inferred
            // from its position.
            _dictionary[CISEventDescriptor._fid] = typeof(CISEventDescriptor);
            // Embedded with NONE, so the sub-message type is not fixed by this table.
            _embeddedMessageTypesDict[CISEventDescriptor._fid] = MessageTypes.NONE;
            _dictionary[CISMaskEvents._fid] = typeof(CISMaskEvents);
            // Embedded with NONE, as with CISEventDescriptor.
            _embeddedMessageTypesDict[CISMaskEvents._fid] = MessageTypes.NONE;
            _dictionary[CISEventCreationTime._fid] = typeof(CISEventCreationTime);
            _dictionary[CISRequestorId._fid] = typeof(CISRequestorId);
            _dictionary[CISRequestStatus._fid] = typeof(CISRequestStatus);
            _dictionary[CISAisSnapshotVersion._fid] = typeof(CISAisSnapshotVersion);
            _dictionary[CISAisAgentLoginStatus._fid] = typeof(CISAisAgentLoginStatus);
            // The Adapter entries from here to AdapterIsLogout are plain registrations with no
            // embedded line.
            _dictionary[AdapterLineId._fid] = typeof(AdapterLineId);
            _dictionary[AdapterChannelId._fid] = typeof(AdapterChannelId);
            _dictionary[AdapterInitiatedHangUp._fid] = typeof(AdapterInitiatedHangUp);
            _dictionary[AdapterAgentMode._fid] = typeof(AdapterAgentMode);
            _dictionary[ThirdPartyCallId._fid] = typeof(ThirdPartyCallId);
            _dictionary[AdapterListenMode._fid] = typeof(AdapterListenMode);
            _dictionary[AdapterIsLogout._fid] = typeof(AdapterIsLogout);
            _dictionary[CampaignInfo._fid] = typeof(CampaignInfo);
            // CampaignInfo and Campaigns map to different message types, so the two fields are not
            // interchangeable when decoding.
            _embeddedMessageTypesDict[CampaignInfo._fid] = MessageTypes.IP_PDS_CampaignData;
            // Campaigns, despite its plural name, is stored with IP_PDS_CampaignInfo, while
            // CampaignInfo just above is stored with IP_PDS_CampaignData.
            _dictionary[Campaigns._fid] = typeof(Campaigns);
            _embeddedMessageTypesDict[Campaigns._fid] = MessageTypes.IP_PDS_CampaignInfo;
            _dictionary[ThirdPartyPersonID._fid] = typeof(ThirdPartyPersonID);
            _dictionary[ThirdPartyCampaignID._fid] = typeof(ThirdPartyCampaignID);
            _dictionary[ThirdPartyTenantID._fid] = typeof(ThirdPartyTenantID);
            _dictionary[AdapterRingingType._fid] = typeof(AdapterRingingType);
            _dictionary[SwitchDispositionCodeVal._fid] = typeof(SwitchDispositionCodeVal);
            _dictionary[SwitchElsbethDispositionCodeVal._fid] = typeof(SwitchElsbethDispositionCodeVal);
            _dictionary[DetectionType._fid] = typeof(DetectionType);
            _dictionary[CampaignEntryPointId._fid] = typeof(CampaignEntryPointId);
            _dictionary[ThirdPartyCallDirection._fid] = typeof(ThirdPartyCallDirection);
            _dictionary[ThirdPartyServiceCode._fid] = typeof(ThirdPartyServiceCode);
            _dictionary[ThirdPartyCallJobCode._fid] = typeof(ThirdPartyCallJobCode);
            _dictionary[ThirdPartyCalledNumber._fid] = typeof(ThirdPartyCalledNumber);
            _dictionary[ThirdPartyCallingNumber._fid] = typeof(ThirdPartyCallingNumber);
            _dictionary[ThirdPartyCallPath._fid] = typeof(ThirdPartyCallPath);
            _dictionary[ThirdPartyTrunkGroup._fid] = typeof(ThirdPartyTrunkGroup);
            _dictionary[ThirdPartyCarriersCode._fid] = typeof(ThirdPartyCarriersCode);
            _dictionary[ThirdPartyCallTag._fid] = typeof(ThirdPartyCallTag);
            _dictionary[ThirdPartyCallData._fid] = typeof(ThirdPartyCallData);
            _dictionary[ThirdPartyMaxRingTime._fid] = typeof(ThirdPartyMaxRingTime);
            _dictionary[ThirdPartyAutoRecording._fid] = typeof(ThirdPartyAutoRecording);
            _dictionary[ForceLeaveCampaign._fid] = typeof(ForceLeaveCampaign);
            _dictionary[IsAnsweringMachineDetectionEnabled._fid] = typeof(IsAnsweringMachineDetectionEnabled);
            _dictionary[StopListenOption._fid] = typeof(StopListenOption);
            _dictionary[PreventPendingUnavailable._fid] = typeof(PreventPendingUnavailable);
            _dictionary[IsElsbeth._fid] = typeof(IsElsbeth);
            _dictionary[PlaybackAudioUseCase._fid] = typeof(PlaybackAudioUseCase);
            _dictionary[PlaybackAudioFileUrl._fid] = typeof(PlaybackAudioFileUrl);
            _dictionary[PlaybackAudioLineType._fid] = typeof(PlaybackAudioLineType);
            _dictionary[SkillsList._fid] = typeof(SkillsList);
            // Among the skill-related ids in this constructor, only SkillsList has an embedded
            // line. Its payload is tied to CisEventISkillData.
            _embeddedMessageTypesDict[SkillsList._fid] = MessageTypes.CisEventISkillData;
            _dictionary[AgentID._fid] = typeof(AgentID);
            _dictionary[OriginatingCallID._fid] = typeof(OriginatingCallID);
            // CallDataMessage has no entry in the embedded table, so IsEmbeddedMessageField
            // returns false for it despite its name.
            _dictionary[CallDataMessage._fid] = typeof(CallDataMessage);
            // OriginatingCallInfo is embedded with CisEventICallData, whereas OriginatingCallID
            // just above is a plain entry. The two differ in both class and nesting.
            _dictionary[OriginatingCallInfo._fid] = typeof(OriginatingCallInfo);
            _embeddedMessageTypesDict[OriginatingCallInfo._fid] = MessageTypes.CisEventICallData;
            // CallerInfo carries a nested CisEventICallerInfo message. It is separate from the
            // individual Caller value fields registered earlier, none of which is marked embedded.
            _dictionary[CallerInfo._fid] = typeof(CallerInfo);
            _embeddedMessageTypesDict[CallerInfo._fid] = MessageTypes.CisEventICallerInfo;
            // RecordingControl nests CisEventIRecordingControl. The earlier Recording,
            // SelectiveRecording and TransferRecording-style ids have no embedded line.
            _dictionary[RecordingControl._fid] = typeof(RecordingControl);
            _embeddedMessageTypesDict[RecordingControl._fid] = MessageTypes.CisEventIRecordingControl;
            _dictionary[ItemData._fid] = typeof(ItemData);
            _embeddedMessageTypesDict[ItemData._fid] = MessageTypes.CisEventIItemData;
            // OptionalParametersList, OptionalParameter and OptionalParametersData are all
            // embedded, and the list id has its own message type. The earlier OptionalParameterId,
            // CallerOptionalParameterName and CallerOptionalParameterValue are plain entries.
            _dictionary[OptionalParametersList._fid] = typeof(OptionalParametersList);
            _embeddedMessageTypesDict[OptionalParametersList._fid] = MessageTypes.CisEventIOptionalParametersList;
            _dictionary[OptionalParameter._fid] = typeof(OptionalParameter);
            _embeddedMessageTypesDict[OptionalParameter._fid] = MessageTypes.CisEventIOptionalParameter;
            _dictionary[OptionalParametersData._fid] = typeof(OptionalParametersData);
            // OptionalParametersData shares its message type with OptionalParameter. Two different
            // ids may decode to the same nested message type.
            _embeddedMessageTypesDict[OptionalParametersData._fid] = MessageTypes.CisEventIOptionalParameter;
            _dictionary[TransferRecording._fid] = typeof(TransferRecording);
            _dictionary[RecordingStorageLocation._fid] = typeof(RecordingStorageLocation);
            _dictionary[RecordItemResult._fid] = typeof(RecordItemResult);
            // The item and message-store id classes from here to DestinationFolderId are plain
            // entries. The nested item structures are ItemsList, ItemStateInfo and
            // MessaageItemInfo, which follow.
            _dictionary[MessageItemId._fid] = typeof(MessageItemId);
            _dictionary[OriginalMessageItemId._fid] = typeof(OriginalMessageItemId);
            _dictionary[ParentItemId._fid] = typeof(ParentItemId);
            _dictionary[LastACDFolderId._fid] = typeof(LastACDFolderId);
            _dictionary[MessageStoreId._fid] = typeof(MessageStoreId);
            _dictionary[OriginalMessageStoreId._fid] = typeof(OriginalMessageStoreId);
            _dictionary[ItemArrivalTime._fid] = typeof(ItemArrivalTime);
            _dictionary[DestinationFolderId._fid] = typeof(DestinationFolderId);
            _dictionary[ItemsList._fid] = typeof(ItemsList);
            // ItemsList is tied to CisEventIResponseItemData, a different type from the
            // CisEventIItemData used for ItemData.
            _embeddedMessageTypesDict[ItemsList._fid] = MessageTypes.CisEventIResponseItemData;
            _dictionary[MessaageCallInfo._fid] = typeof(MessaageCallInfo);
            _embeddedMessageTypesDict[MessaageCallInfo._fid] = MessageTypes.CisEventIResponseCallData;
            _dictionary[ItemStateInfo._fid] = typeof(ItemStateInfo);
            // ItemStateInfo nests CisEventIChangeItemState. ItemState, ChangeItemStateStatus and
            // ChangeItemStateBehavior elsewhere are plain entries.
            _embeddedMessageTypesDict[ItemStateInfo._fid] = MessageTypes.CisEventIChangeItemState;
            _dictionary[MessaageItemInfo._fid] = typeof(MessaageItemInfo);
            _embeddedMessageTypesDict[MessaageItemInfo._fid] = MessageTypes.CisEventIRecordItem;
            _dictionary[ItemOperationTimout._fid] = typeof(ItemOperationTimout);
            _dictionary[FolderOperationTimout._fid] = typeof(FolderOperationTimout);
            _dictionary[RestoredFromArchiveMSRTimestamp._fid] = typeof(RestoredFromArchiveMSRTimestamp);
            _dictionary[ItemScheduleTime._fid] = typeof(ItemScheduleTime);
            _dictionary[AttachmentUrl._fid] = typeof(AttachmentUrl);
            _dictionary[OriginatingAgentId._fid] = typeof(OriginatingAgentId);
            _dictionary[AcdCallbackFolderName._fid] = typeof(AcdCallbackFolderName);
            _dictionary[SegregationGroupId._fid] = typeof(SegregationGroupId);
            // EmailDisplayNamePart and EmailAddressPart are plain entries, whereas EmailAddress
            // right after is embedded with CisEventIEmail.
            _dictionary[EmailDisplayNamePart._fid] = typeof(EmailDisplayNamePart);
            _dictionary[EmailAddressPart._fid] = typeof(EmailAddressPart);
            _dictionary[EmailAddress._fid] = typeof(EmailAddress);
            _embeddedMessageTypesDict[EmailAddress._fid] = MessageTypes.CisEventIEmail;
            _dictionary[EmailSender._fid] = typeof(EmailSender);
            _embeddedMessageTypesDict[EmailSender._fid] = MessageTypes.CisEventIEmailSender;
            _dictionary[EmailFrom._fid] = typeof(EmailFrom);
            _embeddedMessageTypesDict[EmailFrom._fid] = MessageTypes.CisEventIEmailFrom;
            _dictionary[EmailReplyTo._fid] = typeof(EmailReplyTo);
            // This entry uses a message type without the CisEvent prefix that its neighbours
            // carry. It is still looked up the same way.
            _embeddedMessageTypesDict[EmailReplyTo._fid] = MessageTypes.EmailReplyTo;
            // EmailTo, EmailCc and EmailBCc each map to their own message type, so the recipient
            // kind can be read from the embedded table by id alone.
            _dictionary[EmailTo._fid] = typeof(EmailTo);
            _embeddedMessageTypesDict[EmailTo._fid] = MessageTypes.CisEventIEmailTo;
            _dictionary[EmailCc._fid] = typeof(EmailCc);
            _embeddedMessageTypesDict[EmailCc._fid] = MessageTypes.CisEventIEmailCc;
            _dictionary[EmailBCc._fid] = typeof(EmailBCc);
            _embeddedMessageTypesDict[EmailBCc._fid] = MessageTypes.CisEventIEmailBcc;
            _dictionary[EmailReceivedTime._fid] = typeof(EmailReceivedTime);
            _dictionary[EmailSentTime._fid] = typeof(EmailSentTime);
            _dictionary[EmailImportance._fid] = typeof(EmailImportance);
            _dictionary[EmailBodyPreview._fid] = typeof(EmailBodyPreview);
            _dictionary[ReplyToAll._fid] = typeof(ReplyToAll);
            // SupportStaffEmail is embedded with CisEventIMailSupportList even though its name has
            // no List suffix. A name is no guide to whether an id is embedded; only the embedded
            // table decides.
            _dictionary[SupportStaffEmail._fid] = typeof(SupportStaffEmail);
            _embeddedMessageTypesDict[SupportStaffEmail._fid] = MessageTypes.CisEventIMailSupportList;
            _dictionary[ItemState._fid] = typeof(ItemState);
            _dictionary[ChangeItemStateStatus._fid] = typeof(ChangeItemStateStatus);
            _dictionary[ItemMoveReasons._fid] = typeof(ItemMoveReasons);
            _dictionary[CallArrivalStatus._fid] = typeof(CallArrivalStatus);
            _dictionary[BindType._fid] = typeof(BindType);
            _dictionary[CallRefusalReason._fid] = typeof(CallRefusalReason);
            _dictionary[CallInitiationStatus._fid] = typeof(CallInitiationStatus);
            _dictionary[MaxEmailBodySize._fid] = typeof(MaxEmailBodySize);
            _dictionary[ContentId._fid] = typeof(ContentId);
            _dictionary[ContentType._fid] = typeof(ContentType);
            _dictionary[ContentSize._fid] = typeof(ContentSize);
            _dictionary[ExternalMailboxAddress._fid] = typeof(ExternalMailboxAddress);
            _dictionary[AcdVoiceMailFolderName._fid] = typeof(AcdVoiceMailFolderName);
            _dictionary[MSServerId._fid] = typeof(MSServerId);
            _dictionary[VoiceMailAudioBlob._fid] = typeof(VoiceMailAudioBlob);
            // The six Defer ids are plain entries. DeferringGroupID and DeferringAgentID are
            // classes distinct from DeferGroupID and DeferAgentID, with distinct keys.
            _dictionary[DeferType._fid] = typeof(DeferType);
            _dictionary[DeferringGroupID._fid] = typeof(DeferringGroupID);
            _dictionary[DeferringAgentID._fid] = typeof(DeferringAgentID);
            _dictionary[DeferGroupID._fid] = typeof(DeferGroupID);
            _dictionary[DeferAgentID._fid] = typeof(DeferAgentID);
            _dictionary[DeferFolderID._fid] = typeof(DeferFolderID);
            // EmailCallPartsList nests CisEventIItemParts and EmailCallPart nests
            // CisEventIPartData, so the list and its element differ both by id and by message
            // type.
            _dictionary[EmailCallPartsList._fid] = typeof(EmailCallPartsList);
            _embeddedMessageTypesDict[EmailCallPartsList._fid] = MessageTypes.CisEventIItemParts;
            _dictionary[EmailCallPart._fid] = typeof(EmailCallPart);
            _embeddedMessageTypesDict[EmailCallPart._fid] = MessageTypes.CisEventIPartData;
            _dictionary[EmailOutgoingItemType._fid] = typeof(EmailOutgoingItemType);
            // PullingAgentInfo and PullRoutingInfo are embedded, while IsPulled, IsReplied and
            // PullType after them are plain entries.
            _dictionary[PullingAgentInfo._fid] = typeof(PullingAgentInfo);
            _embeddedMessageTypesDict[PullingAgentInfo._fid] = MessageTypes.CisEventIAgentInfo;
            _dictionary[PullRoutingInfo._fid] = typeof(PullRoutingInfo);
            _embeddedMessageTypesDict[PullRoutingInfo._fid] = MessageTypes.CisEventIRoutingInfo;
            _dictionary[IsPulled._fid] = typeof(IsPulled);
            _dictionary[IsReplied._fid] = typeof(IsReplied);
            _dictionary[PullType._fid] = typeof(PullType);
            _dictionary[AgeingRefCount._fid] = typeof(AgeingRefCount);
            _dictionary[LoggedInAgentsCount._fid] = typeof(LoggedInAgentsCount);
            _dictionary[LoggedInAgentsPerTenant._fid] = typeof(LoggedInAgentsPerTenant);
            _dictionary[LocalizationParams._fid] = typeof(LocalizationParams);
            _embeddedMessageTypesDict[LocalizationParams._fid] = MessageTypes.CisEventILocalizationData;
            // The formatted-time and caption fields here are plain entries. Among this group only
            // LocalizationParams, just above, is marked embedded.
            _dictionary[SentTimeFormated._fid] = typeof(SentTimeFormated);
            _dictionary[FromCaption._fid] = typeof(FromCaption);
            _dictionary[ToCaption._fid] = typeof(ToCaption);
            _dictionary[CcCaption._fid] = typeof(CcCaption);
            _dictionary[SentCaption._fid] = typeof(SentCaption);
            _dictionary[SubjectCaption._fid] = typeof(SubjectCaption);
            // ScreenRecordingCallInfo and ScreenRecordingCalls nest different message types.
            // ScreenRecording and ScreenRecordingCallInfo are separate keys, and the former,
            // registered much earlier, is a plain entry.
            _dictionary[ScreenRecordingCallInfo._fid] = typeof(ScreenRecordingCallInfo);
            _embeddedMessageTypesDict[ScreenRecordingCallInfo._fid] = MessageTypes.CisEventICreateScreenRecordingSession;
            _dictionary[ScreenRecordingCalls._fid] = typeof(ScreenRecordingCalls);
            _embeddedMessageTypesDict[ScreenRecordingCalls._fid] = MessageTypes.CisEventICreateLinkToCallsRecording;
            _dictionary[SegmentCallOffset._fid] = typeof(SegmentCallOffset);
            _dictionary[SegmentImageOffset._fid] = typeof(SegmentImageOffset);
            _dictionary[ClientTimeOffsetFromServer._fid] = typeof(ClientTimeOffsetFromServer);
            // The stats state, release code, direction and transition-time fields are plain. Only
            // the two StatsAgentCallInfo ids after them are embedded.
            _dictionary[StatsAgentState._fid] = typeof(StatsAgentState);
            _dictionary[StatsReleaseCode._fid] = typeof(StatsReleaseCode);
            _dictionary[AgentInCallState._fid] = typeof(AgentInCallState);
            _dictionary[StatsCallDirection._fid] = typeof(StatsCallDirection);
            _dictionary[StatsAgentStateTransitionTime._fid] = typeof(StatsAgentStateTransitionTime);
            _dictionary[StatsAgentCallInfoFirst._fid] = typeof(StatsAgentCallInfoFirst);
            // StatsAgentCallInfoFirst and StatsAgentCallInfoN are both embedded with NONE.
            _embeddedMessageTypesDict[StatsAgentCallInfoFirst._fid] = MessageTypes.NONE;
            _dictionary[StatsAgentCallInfoN._fid] = typeof(StatsAgentCallInfoN);
            _embeddedMessageTypesDict[StatsAgentCallInfoN._fid] = MessageTypes.NONE;
            // TestCallInfo and TestCallInfoList both have concrete types, CisEventITestCall and
            // CisEventITestCallList, so the single item and the list are told apart by message
            // type.
            _dictionary[TestCallInfo._fid] = typeof(TestCallInfo);
            _embeddedMessageTypesDict[TestCallInfo._fid] = MessageTypes.CisEventITestCall;
            // Once this pair is written the constructor returns. Both tables are then complete,
            // and no other member of the class writes to them.
            _dictionary[TestCallInfoList._fid] = typeof(TestCallInfoList);
            // Last registration. Any later assignment to an existing id would override the
            // mappings above.
            _embeddedMessageTypesDict[TestCallInfoList._fid] = MessageTypes.CisEventITestCallList;
        }
    }
}
