using System;
using System.Linq;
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

    // Through the host; apart from TPinTests, which take FundsTests' headless platform onto the test thread.
    public class TPinJobTests
    {
        [Fact]
        public void TheTPinIsSetWithTheMailedOtpButNotWithDifferentPinsOrAWrongOtp()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap TPIN");
                app.Do("wait clientNameLabel: Test One");
                app.Do("type enterTPinEntry 12345");
                app.Do("type reEnterTPinEntry 1243");
                Assert.Contains("The values must be the same.", app.Do("tap validateOtp", "The values must be the same."));
                app.Do("tap OK");
                app.Do("type reEnterTPinEntry 1234");
                app.Do("tap validateOtp");
                app.Do("wait otpEntry");
                string otp;
                lock (app.Backend.Store.Sync)
                {
                    otp = ((string)app.Backend.Store.Outbox.Last()["body"]).Split(' ').Last();
                }
                app.Do("type otpEntry " + (otp == "000000" ? "111111" : "000000"));
                Assert.Contains("toast: Invalid OTP", app.Do("tap validateOtp", "toast: Invalid OTP"));
                app.Do("type otpEntry " + otp);
                Assert.Contains("TPIN generated successfully.", app.Do("tap validateOtp", "TPIN generated successfully."));
            }
        }
    }
}
