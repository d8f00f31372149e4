using System;
using System.Linq;
using BELLALIN.Types;
using BELLALIN.Types.Connectors;
using BELLALIN.Types.Connectors.Enums;
using BELLALIN.Types.Parameters;
using Xunit;

namespace BackEnd.Tests.Types
{
    public class TypesTests
    {
        [Fact]
        public void ConversionHelper_ConvertsThroughItsTable_AndFallsBackToChangeType()
        {
            var helper = new ConversionHelper();
            var time = new DateTime(2020, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            uint timeT = (uint)helper.Convert(time, typeof(uint));
            Assert.Equal(1588334400u, timeT);
            Assert.Equal(time, ((DateTime)helper.Convert(timeT, typeof(DateTime))).ToUniversalTime());
            Assert.Equal(true, helper.Convert(1u, typeof(bool)));
            Assert.Equal(0u, helper.Convert(new DateTime(1960, 1, 1), typeof(uint)));
            Assert.Equal(12L, helper.Convert(12, typeof(long)));
        }

        [Fact]
        public void ScopedParams_TakesDynamicParams_AndFiltersByScope()
        {
            dynamic dp = new DynamicParams();
            dp.host = "localhost";
            dp.port = 49071;
            Assert.Null(dp.missing);

            var scoped = new ScopedParams();
            scoped.CopyFrom((DynamicParams)dp, ParameterScope.Public);
            scoped.AddParameterInfo("secret", "x", ParameterScope.Internal);

            Assert.Equal(49071, scoped["port"]);
            var external = scoped.GetExternalParameters();
            Assert.Equal(new[] { "host", "port" }, external.Keys.OrderBy(k => k));
            Assert.Throws<ArgumentException>(() => scoped.GetExternalParameters(ParameterScope.Internal));
        }

        [Fact]
        public void SameKeyComparer_KeepsOneParameterPerKey_WithKeylessAndNullParameters()
        {
            var comparer = new IsCallerOptionalParameterBaseHasSameKeyComparer();
            var queue = new CallerOptionalParameterBase { Key = "queue", Value = "sales" };
            var keyless = new CallerOptionalParameterBase { Value = "x" };
            var list = new[] { queue, new CallerOptionalParameterBase { Key = "queue", Value = "support" }, keyless, new CallerOptionalParameterBase() };
            Assert.Equal(new[] { queue, keyless }, list.Distinct(comparer));
            Assert.False(comparer.Equals(queue, null));
            Assert.False(comparer.Equals(null, queue));
        }

        [Theory]
        [InlineData("5", 1, 5)]
        [InlineData("-2", 1, 1)]
        [InlineData(null, 3, 3)]
        public void DynamicParams_ConvertToPositiveInt_KeepsTheDefaultForNegativeOrMissing(string value, int fallback, int expected)
        {
            Assert.Equal(expected, DynamicParams.ConvertToPositiveInt(value, fallback));
        }

        [Fact]
        public void ApplicationTypesHandler_MapsTypesToServiceNamesAndBack()
        {
            Assert.Equal("Configuration Manager", ApplicationTypesHandler.GetServiceNameByApplicationType(ApplicationTypes.CFM));
            Assert.Equal("appType_FRAMEWORK_APP", ApplicationTypesHandler.GetServiceNameByApplicationType(ApplicationTypes.FRAMEWORK_APP));
            Assert.Equal(ApplicationTypes.TP, ApplicationTypesHandler.GetApplicationTypeByServiceName(" TouchPoint "));
            Assert.Equal(ApplicationTypes.INVALID, ApplicationTypesHandler.GetApplicationTypeByServiceName("nobody"));
            Assert.Equal(ApplicationTypes.CMS, ApplicationTypesHandler.GetApplicationTypeByTypeName("CMS"));
            Assert.Equal(ApplicationTypes.INVALID, ApplicationTypesHandler.GetApplicationTypeByTypeName("cms?"));
        }

        [Fact]
        public void ConnectorExtensions_MapFolderRolesToMedia_AndRejectUnknownMedia()
        {
            Assert.Equal(MediaType.Voicemail, FolderRole.ArchivedVoiceMails.GetMediaType());
            Assert.Contains(FolderRole.Drafts, MediaType.Email.GetFolderRolesList());
            var ex = Assert.Throws<InvalidCastException>(() => MediaStreamTypes.MEDIASTREAM_CHAT.ToMediaType());
            Assert.Contains("MEDIASTREAM_CHAT", ex.Message);
        }
    }
}
