using com.prideren.omne.om;
using Xunit;

namespace Tests.Omne
{
    public class OMErrorsTests
    {
        [Fact]
        public void CreateMapsApiAndInternalCodesToTheirTexts()
        {
            OMException oEx = OMErrors.OMcreate(7, "engine", "addRq");
            Assert.Equal("no data", oEx.Message);
            Assert.Contains("Method    : addRq", oEx.OMgetErrorText());

            OMErrors.OMappend(oEx, 1005, "engine", "send");
            Assert.Equal(7, oEx.OMgetFirstError());
            Assert.Equal("message too big", oEx.Message);
            Assert.Equal("unspecified error", OMErrors.OMgetErrorDesc(-1));
            Assert.Equal("unspecified error", OMErrors.OMgetErrorDesc(1012));
        }
    }
}
