using System;
using global::ProTrade;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    public class TPinTests
    {
        static JObject Reply(int status, JToken data) => new JObject { ["status"] = status, ["error_message"] = "session lost", ["data"] = data };

        [Fact]
        public void TpinRepliesGiveTheGeneratedPinOnCode200AndTheServersMessageOtherwise()
        {
            var rest = new TpinRest();
            string Pin(JObject reply) => FundsTests.OnMain<string>(done => rest.ValidateTPinResponse(reply, done));

            Assert.Equal("1", Pin(Reply(1, new JObject { ["code"] = 200, ["data"] = new JObject { ["GenerateTpinResult"] = "1" } })));
            Assert.Equal("TPIN must be 6 digits", Pin(Reply(1, new JObject { ["code"] = 510, ["message"] = "TPIN must be 6 digits" })));
            Assert.Equal("session lost", Pin(Reply(1, new JObject { ["code"] = 401, ["message"] = "Invalid token" })));
            Assert.Equal("session lost", Pin(Reply(0, null)));

            var otp = FundsTests.OnMain<Tuple<int, string>>(done => rest.ValidateOtpResponse(Reply(1, new JObject { ["stat"] = "Not_Ok", ["emsg"] = "Invalid OTP" }), (c, m) => done(Tuple.Create(c, m))));
            Assert.Equal(Tuple.Create(-1, "Invalid OTP"), otp);
        }
    }
}
