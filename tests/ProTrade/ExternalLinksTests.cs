using Xunit;

namespace Tests.ProTrade
{
    public class ExternalLinksTests
    {
        [Fact]
        public void ASecureLinkOpensWithTheSessionTokenAndAPlainOneAsItIs()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap External Links");
                Assert.Matches("browser: https://payments\\.broker\\.example/payin\\?sLoginId=TEST1&sAccountId=TEST11&token=[0-9a-f]{16,}", app.Do("row Pay In"));
                Assert.Contains("browser: https://www.ncdex.example/\n", app.Do("row NCDEX").Replace("\r", ""));
            }
        }
    }
}
