using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ProTrade;
using Xunit;

namespace Tests.TradeServer
{
    public class CryptoTests : IClassFixture<Backend>
    {
        private readonly Backend backend;

        public CryptoTests(Backend backend)
        {
            this.backend = backend;
        }

        [Fact]
        public async Task Handshake_gives_key3_that_carries_the_password_step()
        {
            Crypto crypto = new Crypto();
            JToken initial = await backend.Post("rest/GetInitialKey", null);
            string key1 = Encoding.UTF8.GetString(Convert.FromBase64String((string)initial["publicKey"]));
            crypto.setTomcatName((string)initial["tomcatCount"]);

            JToken key3Reply = await backend.Post("rest/GetPreAuthenticationKey", crypto.prepareParameters(crypto.GetPublicKey2Str(), key1));
            string key3 = crypto.Decrypt((string)key3Reply["publicKey3"]);

            JObject login = new JObject { ["uid"] = "TEST1", ["pwd"] = crypto.password("Test@123"), ["Imei"] = "guid", ["Source"] = "MOB" };
            JToken valid = await backend.Post("rest/ValidPwd;jsessionid=TU9CSUxF." + new Crypto().getTomcatName(), crypto.prepareParameters(login.ToString(), key3));
            Assert.Equal("Ok", (string)valid["stat"]);
            Assert.Equal(2, ((string)valid["sIndex"]).Split('|').Length);

            login["pwd"] = crypto.password("wrong");
            JToken wrong = await backend.Post("rest/ValidPwd", crypto.prepareParameters(login.ToString(), key3));
            Assert.Equal("Not_Ok", (string)wrong["stat"]);
        }
    }
}
