/*
 * Turns an IMsgData object into a FieldsContainerMessage by reading its public properties and the
 * attributes on them. ConvertToFcm either returns a ready message held in a RawMessageAttribute
 * property or builds a new one. A new message gets an IpcMessageId unless it is embedded, and is
 * then passed to AppendAttributeDataToFcm, which sends each attributed property to the Append
 * method for its attribute. Every scalar value ends in ConvertToField, which checks the FID
 * against FidsDictionary. It then either recurses through ConvertToFcm for an embedded message or
 * converts the value and builds a plain field. Message IDs come from one static counter shared by
 * all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Interfaces.Logging;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;
using BELLALIN.Types.Transports.Common;
using System.Reflection;
using System.Threading;

namespace BELLALIN.IPC.Adaptors
{
    public partial class OutgoingContractAdaptor
    {
        /// <summary>
        /// Decides which FIDs carry embedded messages and builds the concrete fields; since it is
        /// public and settable, replacing it changes every later conversion made by this adaptor.
        /// </summary>
        public FidsDictionary FidsDictionary { get; set; }

        // This gets incremented in every thread when every thread try to send or forward message.
        private static long messageCounter = 1;

        /// <summary>
        /// With no logger passed, the shared InternalLogger instance is used; each adaptor gets its
        /// own ConversionHelper and FidsDictionary.
        /// </summary>
        public OutgoingContractAdaptor(ILogger logger = null)
        {
            Logger = logger ?? InternalLogger.getInstance();
            ConversionHelper = new ConversionHelper();
            FidsDictionary = new FidsDictionary();
        }

        private ILogger Logger { get; set; }

        private ConversionHelper ConversionHelper { get; set; }

        #region Public Methods
        /// <summary>
        /// Null data throws ArgumentException. A messageId of 0 means "generate one": when no ID
        /// has been generated yet, the call appends IpcMessageId(2), because the counter starts at
        /// 1 and is incremented before use.
        /// </summary>
        public FieldsContainerMessage ConvertToFcm(IMsgData data, MessageTypes msgType, ulong messageId = 0, bool isEmbeddedMessage = false)
        {
            if (data == null)
            {
                throw new ArgumentException("Invalid message data passed.");
            }

            // Get the msgtype of the data
            PropertyInfo rawPropInfo =
                data.GetType().GetProperties()
                    .Where(propInfo => propInfo.IsDefined(typeof (RawMessageAttribute), false))
                    .FirstOrDefault();
            
            // Only the first property marked RawMessageAttribute counts, and it overrides
            // everything else: its value is returned as is, msgType, messageId and
            // isEmbeddedMessage are ignored, and a value that is not a FieldsContainerMessage
            // comes back as null.
            if (rawPropInfo != null)
            {
                // Get the constructed FieldsContainerMessage.
                return rawPropInfo.GetValue(data, null) as FieldsContainerMessage;
            }

            // if data isn't a raw message => construct fcm according to attribute data position.
            FieldsContainerMessage fcm = new FieldsContainerMessage(msgType);

            // Embedded messages carry no IpcMessageId of their own; ConvertToField passes true
            // here when it nests a message.
            if(! isEmbeddedMessage)
            {
                // if the user does not specify any message ID, create a new message ID.
                ulong msgId = messageId;
                if (msgId == 0)
                {
                    msgId = GenerateMessageId();
                }
                fcm.Append(new IpcMessageId(msgId));
            }

            // The IpcMessageId is appended before any data field, so it leads a top-level message.
            AppendAttributeDataToFcm(data, ref fcm);
            return fcm;
        }

        /// <summary>
        /// Properties are visited in the order GetProperties returns them. A property carrying
        /// several of these attributes is handled only by the first match in the chain FieldId,
        /// Sequence, PatternItem, PatternSequence, List. The method recurses through
        /// AppendPatternItemData, so nested pattern items are flattened into the same fcm rather
        /// than wrapped.
        /// </summary>
        protected void AppendAttributeDataToFcm(IMsgData data, ref FieldsContainerMessage fcm)
        {
            #pragma warning disable 618
            // get all properties which have the *FieldAttribute* 
            foreach (PropertyInfo propInfo in data.GetType().GetProperties()
                .Where(
                    propInfo =>
                        propInfo.IsDefined(typeof (FieldIdAttribute), false) ||
                        propInfo.IsDefined(typeof (SequenceAttribute), false) ||
                        propInfo.IsDefined(typeof(PatternSequenceAttribute), false) ||
                        propInfo.IsDefined(typeof(PatternItemAttribute), false) ||
                        propInfo.IsDefined(typeof (ListAttribute), false)
                ))
            {
                // Check the property type and add to FCM
                if( propInfo.IsDefined(typeof(FieldIdAttribute), false) )
                {
                    AppendFieldData(data, propInfo, ref fcm);
                }
                else if(propInfo.IsDefined(typeof(SequenceAttribute), false) )
                {
                    AppendSequenceData(data, propInfo, ref fcm);
                }
                else if (propInfo.IsDefined(typeof(PatternItemAttribute), false))
                {
                    // A pattern item is written only when it is mandatory or present. A mandatory
                    // item whose value is null or not an IMsgData reaches AppendPatternItemData as
                    // null and throws ArgumentException.
                    var attr = propInfo.GetCustomAttribute<PatternItemAttribute>();

                    var propMsgData = propInfo.GetValue(data, null) as IMsgData;

                    if (attr.Mandatory || propMsgData != null)
                    {
                        AppendPatternItemData(propMsgData, ref fcm);
                    }
                }
                else if(propInfo.IsDefined(typeof(PatternSequenceAttribute), false))
                {
                    AppendPatternSequenceData(data, propInfo, ref fcm);
                }
                else if(propInfo.IsDefined(typeof(ListAttribute), false))
                {
                    AppendListData(data, propInfo, ref fcm);
                }
            }
        }

        /// <summary>
        /// Writes one FieldIdAttribute property as a single field, using that attribute's FID,
        /// Mandatory flag and CompatibleValueType.
        /// </summary>
        private void AppendFieldData(IMsgData data, PropertyInfo propInfo, ref FieldsContainerMessage fcm)
        {
            var customAttribute =
                propInfo.GetCustomAttributes(typeof(FieldIdAttribute), true).FirstOrDefault() as FieldIdAttribute;
            var propValue = propInfo.GetValue(data, null);
            // A null optional property is skipped with only an EXTREME log; a null mandatory one
            // still goes to ConvertToField, which throws if it cannot build a non-empty field.
            if (!customAttribute.Mandatory && propValue == null)
            {
                Logger.Log(DebugLevelType.EXTREME, "OutgoingContractAdaptor.AppendFieldData - skip empty & optional property: '{0}.{1}'",
                    propInfo.DeclaringType.Name, propInfo.Name);
                return;
            }

            Logger.Log(DebugLevelType.MEDIUM, "OutgoingContractAdaptor.AppendFieldData - property: 'name={0}.value={1}'",
                propInfo == null ? "N/A" : propInfo.Name,
                propValue == null ? "N/A" : propValue);

            AbstractField nfsField = ConvertToField(propValue, customAttribute);
            if (nfsField != null)
            {
                fcm.Append(nfsField);
            }
        }

        /// <summary>
        /// Each element of the list property becomes its own field under the same SequenceAttribute
        /// FID, appended directly to fcm in list order. A null property throws FormatException, a
        /// value that is not an IList fails at the cast, and an empty list adds nothing.
        /// </summary>
        private void AppendSequenceData(IMsgData data, PropertyInfo propInfo, ref FieldsContainerMessage fcm)
        {
            var attribute = propInfo.GetCustomAttributes(typeof (SequenceAttribute), true).FirstOrDefault() as SequenceAttribute;
            var elementType = propInfo.PropertyType.GetGenericArguments().FirstOrDefault();
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            var _sequenceElements = (IList)propInfo.GetValue(data, null);
            if (_sequenceElements == null)
            {
                throw  new FormatException("Sequence type is not IEnumarable");
            }

            foreach (object element in _sequenceElements)
            {
                AbstractField nfsField = ConvertToField(element, attribute);
                if (nfsField != null)
                {
                    fcm.Append(nfsField);
                }
            }
        }

        /// <summary>
        /// Writes a nested IMsgData's own attributed properties straight into the caller's fcm, so
        /// a pattern item adds no wrapper field and no message ID.
        /// </summary>
        private void AppendPatternItemData(IMsgData propMsgData, ref FieldsContainerMessage fcm)
        {
            if (propMsgData == null)
            {
                throw new ArgumentException("Invalid Message Data passed.");
            }

            if (fcm == null)
            {
                throw new ArgumentException("Invalid fcm passed.");
            }

            AppendAttributeDataToFcm(propMsgData, ref fcm);
        }

        /// <summary>
        /// Works like AppendSequenceData, but each IMsgData element is flattened into fcm through
        /// AppendPatternItemData. Elements that are not IMsgData, including null ones, go to the
        /// AppendPatternItemData overload that takes the parent data and propInfo.
        /// </summary>
        private void AppendPatternSequenceData(IMsgData data, PropertyInfo propInfo, ref FieldsContainerMessage fcm)
        {
            var attribute = propInfo.GetCustomAttributes(typeof(PatternSequenceAttribute), true).FirstOrDefault() as PatternSequenceAttribute;
            var elementType = propInfo.PropertyType.GetGenericArguments().FirstOrDefault();
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            var _sequenceElements = (IList)propInfo.GetValue(data, null);
            if (_sequenceElements == null)
            {
                throw new FormatException("Pattern Sequence type is not IEnumarable");
            }

            foreach (object element in _sequenceElements)
            {
                if (element is IMsgData)
                {
                    var propMsgData = element as IMsgData;
                    AppendPatternItemData(propMsgData, ref fcm);
                }
                else
                {
                    AppendPatternItemData(data, propInfo, ref fcm);
                }
            }
        }

        /// <summary>
        /// Packs an array or list property into one EmbeddedMessageField. The ListAttribute FID
        /// must be an embedded-message FID in FidsDictionary, and its message type becomes the type
        /// of a sub-message whose fields are the items, each under ItemFID.
        /// </summary>
        private void AppendListData(IMsgData data, PropertyInfo propInfo, ref FieldsContainerMessage fcm)
        {
            var propName = string.Format("{0}.{1}", propInfo.DeclaringType.Name, propInfo.Name);
            var _list = GetList(data, propInfo);

            var customAttribute = propInfo.GetCustomAttributes(typeof(ListAttribute), true).FirstOrDefault() as ListAttribute;

            // Null and empty are treated alike: a mandatory list throws ArgumentException, and an
            // optional one is skipped with a LOW log and adds no field at all.
            if (_list == null || _list.Count == 0)
            {
                if (customAttribute.Mandatory)
                {
                    throw new ArgumentException(string.Format("Empty property '{0}' - which was marked as mandatory.", propName));
                }

                Logger.Log(DebugLevelType.LOW, "OutgoingContractAdaptor.AppendListData - skip empty property '{0}'", propName);
                return;
            }

            MessageTypes msgType;
            // is the ListAttribute.FID is an Embedded Message MsgType
            if (!FidsDictionary.IsEmbeddedMessageField(customAttribute.FID, out msgType))
            {
                throw new ArgumentException(string.Format("Associated property '{0}' - FID '{1}' isn't Embedded Message MsgType.",
                    propName, customAttribute.FID));
            }

            var subFcm = new FieldsContainerMessage(msgType);
            foreach (var item in _list)
            {
                // Items are built as non-mandatory fields, so a zero-size item is kept rather than
                // rejected by ConvertToField's mandatory check. If ItemFID is itself an
                // embedded-message FID, each item must be an IMsgData.
                var nfsField = ConvertToField(item, new FieldIdAttribute(customAttribute.ItemFID, false, customAttribute.CompatibleValueType));
                if (nfsField != null)
                {
                    subFcm.Append(nfsField);
                }
            }

            // The sub-message gets no IpcMessageId; for example, a list of three ints yields one
            // embedded field whose sub-message holds three fields under ItemFID.
            fcm.AppendField(new EmbeddedMessageField(customAttribute.FID, subFcm, RepresentationType.RAW_BINARY_MESSAGE));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Arrays and generic lists are copied into an object list. A null array value throws; a
        /// null generic list gives null.
        /// </summary>
        private IList<object> GetList(IMsgData data, PropertyInfo propInfo)
        {
            IList<object> _list = null;
            var propName = string.Format("{0}.{1}", propInfo.DeclaringType.Name, propInfo.Name);
            if (propInfo.PropertyType.IsArray)
            {
                _list = ((Array)propInfo.GetValue(data, null)).ToObjectsList();
            }
            else if (propInfo.PropertyType.IsGenericList())
            {
                _list = ((IEnumerable)propInfo.GetValue(data, null))?.Cast<object>().ToList();
            }
            else
            {
                // Any property type that is neither an array nor accepted by IsGenericList throws
                // ArgumentException.
                throw new ArgumentException(string.Format("Invalid property type of: '{0}' - expecting for IList<> or Array.", propName));
            }

            return _list;
        }

        /// <summary>
        /// Builds exactly one field or throws; it never returns null. Embedded-message FIDs recurse
        /// into ConvertToFcm. Other FIDs are converted to CompatibleValueType when one is set and
        /// then built by FidsDictionary.ConstructField. Failures in conversion or construction are
        /// logged and rethrown as a plain Exception that keeps the original as InnerException.
        /// </summary>
        private AbstractField ConvertToField(Object propValue, IFieldAttribute fieldAttribute)
        {
            AbstractField field = null;
            // if its an embedded msg - construction
            MessageTypes msgTypeTmp;
            if (FidsDictionary.IsEmbeddedMessageField(fieldAttribute.FID, out msgTypeTmp))
            {
                // A null value is only logged here; it then fails the IMsgData test below and
                // throws MissingFieldException.
                if (propValue == null)
                {
                    Logger.Log(DebugLevelType.ERROR, "OutgoingContractAdaptor.ConvertToField - propValue = null");
                }

                var embedded_data = propValue as IMsgData;
                if (embedded_data == null)
                {
                    Logger.Log(DebugLevelType.ERROR, "OutgoingContractAdaptor.ConvertToField - embedded_data = null");
                    throw new MissingFieldException($"embedded_data is null - FID={fieldAttribute.FID}");
                }

                var msgTypeAtrr = embedded_data.GetType().GetCustomAttributes(typeof(MessageTypeAttribute), true);
                if (msgTypeAtrr == null)
                {
                    Logger.Log(DebugLevelType.ERROR, "OutgoingContractAdaptor.ConvertToField - msgTypeAtrrTmp = null");
                }

                // The embedded type's own MessageTypeAttribute, when present, replaces the message
                // type that FidsDictionary reported for the FID.
                var msgTypeAttr = msgTypeAtrr?.FirstOrDefault() as MessageTypeAttribute;
                if (msgTypeAttr != null)
                {
                    msgTypeTmp = msgTypeAttr.MessageType;
                }

                FieldsContainerMessage eMessage = null;
                // Passing true keeps the nested message free of an IpcMessageId; the recursion
                // goes as deep as the data nests.
                eMessage = ConvertToFcm(embedded_data, msgTypeTmp, 0, true);

                field = new EmbeddedMessageField(fieldAttribute.FID, eMessage, RepresentationType.RAW_BINARY_MESSAGE);
            }
            else
            {
                object convertedValue = propValue;
                // Try to convert the value according to the fid reqirement
                if (fieldAttribute.CompatibleValueType != null)
                {
                    try
                    {
                        convertedValue = ConversionHelper.Convert(convertedValue, fieldAttribute.CompatibleValueType);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(DebugLevelType.ERROR, "OutgoingContractAdaptor.ConvertToField ### failed to convert field={0} value to compatible type={1}. Exception={2}", fieldAttribute.FID, fieldAttribute.CompatibleValueType.Name, e.GetType().Name);
                        throw new Exception(string.Format("OutgoingContractAdaptor.ConvertToField ### failed to convert field={0} value to compatible type={1}. Exception={2}", fieldAttribute.FID, fieldAttribute.CompatibleValueType.Name, e.GetType().Name), e);
                    }
                }

                // Construct the Field
                try
                {
                    FidsDictionary.ConstructField(fieldAttribute.FID, convertedValue, out field);
                }
                catch (Exception e)
                {
                    Logger.Log(DebugLevelType.ERROR, "OutgoingContractAdaptor.ConvertToField ### failed to construct the field={0}. Exception={1}", fieldAttribute.FID, e.GetType().Name);
                    throw new Exception(string.Format("OutgoingContractAdaptor.ConvertToField ### failed to construct the field={0}. Exception={1}", fieldAttribute.FID, e.GetType().Name), e);
                }
            }

            if (field == null)
            {
                Logger.Log(DebugLevelType.ERROR, "## ConvertToField Error ###: field is null. FID={0}", fieldAttribute.FID);
                throw new MissingFieldException($"field is null - FID={fieldAttribute.FID}");
            }

            // Mandatory fields should be checks for null values
            if (!field.GetType().IsSubclassOf(typeof(BooleanField))
                && field.DataSize == 0 && fieldAttribute.Mandatory)
            {
                // Let application handle this exception
                Logger.Log(DebugLevelType.ERROR,
                    "## ConvertToField Error ###: Mandatory field data does not exist in contract - FID={0}",
                    fieldAttribute.FID);
                // Reached when a mandatory field was built with DataSize 0 and its type does not
                // derive from BooleanField; an optional empty field passes and is returned.
                throw new MissingFieldException($"Mandatory field data does not exist in contract - FID={fieldAttribute.FID}");
            }

            return field;
        }

        /// <summary>
        /// Concurrent callers on any adaptor each get a distinct value because
        /// Interlocked.Increment is atomic on the static counter; the counter starts at 1, so the
        /// first ID handed out is 2.
        /// </summary>
        public static ulong GenerateMessageId()
        {
            return (ulong)Interlocked.Increment(ref messageCounter);
        }
        #endregion
    }
}
