using System;
using System.Linq;
using System.Net.Sockets;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    // Another client of the stand-in, speaking the wire protocol directly: a login from elsewhere.
    public sealed class RawSession : IDisposable
    {
        private readonly TcpClient _oClient;
        private long _lId;

        public RawSession(int iPort)
        {
            _oClient = new TcpClient("127.0.0.1", iPort);
            _oClient.GetStream().ReadTimeout = 5000;
            OMWire.OMwrite(_oClient.GetStream(), new OMFrame(OMFrame.KIND_HELLO, 0, false, new OMNM("INTER")), false);
        }

        // Sends a request and returns the status text of its reply ("" when it went well).
        public string Send(string sName, params object[] aoPairs)
        {
            OMNM oMsg = Nest.Nm(aoPairs);
            oMsg.OMsetName(sName);
            OMWire.OMwrite(_oClient.GetStream(), OMFrame.OMrequest(++_lId, oMsg), false);
            while (true)
            {
                OMFrame oFrame = OMWire.OMread(_oClient.GetStream());
                if (oFrame.OMgetKind() == OMFrame.KIND_REPLY && oFrame.OMgetId() == _lId)
                    return oFrame.OMgetMsgs()[0].OMgetDataString(32766, 0);
            }
        }

        public void Login(string sUser, string sPassword)
        {
            Assert.Equal("", Send("om_login", 31003, sUser, 30004, sPassword));
            Assert.Equal("", Send("nlm_register", FIELDS.ACCOUNT, sUser, FIELDS.PROD_CODE, "QAPI"));
            Assert.Equal("", Send("om_get_user_peer_data", 31003, sUser));
            Assert.Equal("", Send("om_get_all_clients", 31003, sUser));
        }

        public void Dispose()
        {
            _oClient.Close();
        }
    }

    [Collection("CSNest")]
    public class LoginTests
    {
        private readonly NestFixture F;

        public LoginTests(NestFixture oFixture)
        {
            F = oFixture;
        }

        [Fact]
        public void Wrong_password_fails_and_a_plain_login_succeeds()
        {
            F.Logout();
            int iMark = F.Rec.Mark();
            F.Nest.Login("DEALER1", "wrong", "127.0.0.1");
            Call oFail = F.Rec.Wait(iMark, "LoginResponse");
            Assert.Equal(("Login failed: Invalid user id or password", 0), (oFail.S(0), (int)oFail.Args[1]));
            F.State.dctUsers["DEALER1"].iLoginCount = 0;

            iMark = F.Rec.Mark();
            F.Nest.Login("DEALER1", F.State.dctUsers["DEALER1"].Password, "127.0.0.1");
            Call oOk = F.Rec.Wait(iMark, "LoginResponse");
            Assert.Equal(("Login Success", 1, "N", "42"), (oOk.S(0), (int)oOk.Args[1], oOk.S(2), oOk.S(3)));
            F.User = "DEALER1";
        }

        [Fact]
        public void Two_factor_login_asks_two_of_the_users_questions_and_checks_the_answers()
        {
            F.Logout();
            NestUser oUser = F.State.dctUsers["INV1"];
            int iMark = F.Rec.Mark();
            F.Nest.Login("INV1", oUser.Password, "127.0.0.1");
            Call oAsk = F.Rec.Wait(iMark, "LoginTwoFactorResponse");
            string sIdx1 = oAsk.S(4), sIdx2 = oAsk.S(5);
            Assert.Equal(F.State.Seed.Questions.First(q => q.Index == sIdx1).Text, oAsk.S(2));
            Assert.True(oUser.Answers.ContainsKey(sIdx1) && oUser.Answers.ContainsKey(sIdx2) && sIdx1 != sIdx2);

            iMark = F.Rec.Mark();
            F.Nest.LoginTwoFactor("INV1", "nope", oUser.Answers[sIdx2], sIdx1, sIdx2);
            Assert.Equal("Login failed: Invalid answers", F.Rec.Wait(iMark, "LoginResponse").S(0));

            iMark = F.Rec.Mark();
            F.Nest.LoginTwoFactor("INV1", oUser.Answers[sIdx1].ToUpperInvariant(), oUser.Answers[sIdx2], sIdx1, sIdx2);
            Assert.Equal("Login Success", F.Rec.Wait(iMark, "LoginResponse").S(0));
            F.User = "INV1";
            F.Logout();
        }

        [Fact]
        public void Otp_user_logs_in_directly_with_the_otp_the_server_sent()
        {
            F.Logout();
            NestUser oUser = F.State.dctUsers["OTPUSER"];
            int iMark = F.Rec.Mark();
            F.Nest.Login("OTPUSER", oUser.Password, "127.0.0.1");
            Assert.Equal("Please enter one time password", F.Rec.Wait(iMark, "LoginOTPResponse").S(0));

            iMark = F.Rec.Mark();
            F.Nest.LoginDirect("OTPUSER", oUser.Password, "000000", "127.0.0.1");
            Assert.Equal("Login failed: Invalid OTP", F.Rec.Wait(iMark, "LoginResponse").S(0));

            iMark = F.Rec.Mark();
            F.Nest.LoginDirect("OTPUSER", oUser.Password, oUser.Otp, "127.0.0.1");
            Assert.Equal("Login Success", F.Rec.Wait(iMark, "LoginResponse").S(0));
            F.User = "OTPUSER";
            F.Logout();
        }

        [Fact]
        public void New_user_registers_five_answers_then_gets_two_factor_questions()
        {
            F.Logout();
            NestUser oUser = F.State.dctUsers["NEWUSER"];
            int iMark = F.Rec.Mark();
            F.Nest.Login("NEWUSER", oUser.Password, "127.0.0.1");
            Call oTwenty = F.Rec.Wait(iMark, "LoginTwentyQuestionResponse");
            Assert.Equal(F.State.Seed.Questions.Select(q => q.Text), oTwenty.Args.Skip(2).Take(20));

            iMark = F.Rec.Mark();
            F.Nest.ModifyUserAnswer("NEWUSER", "a", "b", "c", "d", "e", "1", "2", "3", "4", "4");
            Assert.Equal("ModifyUserAnswer FAILURE: Each of the 5 answers needs its own question index and a text", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            F.Nest.ModifyUserAnswer("NEWUSER", "Oak", "Ash", "Elm", "Fir", "Yew", "3", "6", "9", "12", "15");
            Assert.Equal(1, (int)F.Rec.Wait(iMark, "ErrorNotify", c => c.S(1) == "ModifyUserAnswer SUCCESS").Args[0]);

            iMark = F.Rec.Mark();
            F.Nest.Login("NEWUSER", oUser.Password, "127.0.0.1");
            Call oAsk = F.Rec.Wait(iMark, "LoginTwoFactorResponse");
            Assert.Equal(new[] { "elm", "fir" }, new[] { oUser.Answers["9"], oUser.Answers["12"] });
            Assert.Contains(oAsk.S(4), new[] { "3", "6", "9", "12", "15" });
        }

        [Fact]
        public void Session_token_is_checked_regenerated_and_used_for_a_bypass_login()
        {
            F.Login();
            int iMark = F.Rec.Mark();
            F.Nest.CheckTokenValidity();
            Call oToken = F.Rec.Wait(iMark, "CheckTokenValidityResp");
            Assert.Equal(("TOKEN IS ACTIVE", F.State.dctUsers["DEALER1"].SessionId), (oToken.S(0), oToken.S(1)));

            F.Nest.GenerateToken("DEALER1");
            F.Nest.GetSessionId();
            string sReserved = F.Rec.Wait(iMark, "SendSessionId").S(0);
            Assert.Equal(F.State.dctUsers["DEALER1"].Reserved, sReserved);
            Assert.NotEqual("", sReserved);
            Assert.Matches("^[1-9][0-9]{9}$", sReserved);

            F.Logout();
            iMark = F.Rec.Mark();
            F.Nest.LoginBypass("DEALER1", "not-the-token");
            Assert.Equal("Login Bypass Failed: Token did not match.", F.Rec.Wait(iMark, "LoginBypassResp").S(0));
            F.Nest.LoginBypass("DEALER1", oToken.S(1));
            Assert.Equal("Login Bypass Success", F.Rec.Wait(iMark, "LoginBypassResp", c => c.S(0) != "Login Bypass Failed: Token did not match.").S(0));
            F.User = "DEALER1";
        }

        [Fact]
        public void Login_elsewhere_and_blocking_by_failed_logins_force_the_session_out()
        {
            F.Login();
            int iMark = F.Rec.Mark();
            using (RawSession oOther = new RawSession(F.Server.Port))
            {
                oOther.Login("DEALER1", F.State.dctUsers["DEALER1"].Password);
                Assert.Equal("Due to multiple logins the user has been logged out", F.Rec.Wait(iMark, "ErrorNotify", c => (int)c.Args[0] == 0).S(1));
                Assert.Equal(1, (int)F.Rec.Wait(iMark, "LogoutResponse").Args[0]);
                F.User = "";
                F.Login();

                iMark = F.Rec.Mark();
                for (int i = 0; i < 3; i++)
                    Assert.Equal("Invalid user id or password", oOther.Send("om_login", 31003, "DEALER1", 30004, "guess" + i));
                Assert.Equal("User has been logged out", F.Rec.Wait(iMark, "ErrorNotify", c => (int)c.Args[0] == 0).S(1));
                F.Rec.Wait(iMark, "LogoutResponse");
                F.User = "";
            }
            NestUser oUser = F.State.dctUsers["DEALER1"];
            iMark = F.Rec.Mark();
            F.Nest.Login("DEALER1", oUser.Password, "127.0.0.1");
            Assert.Equal("Login failed: User is blocked", F.Rec.Wait(iMark, "LoginResponse").S(0));
            F.Nest.UnblockAccount("DEALER1", "someone@example.com", oUser.Pan);
            Assert.StartsWith("FAILURE: Details do not match", F.Rec.Wait(iMark, "UnblockAccountResp").S(0));
            iMark = F.Rec.Mark();
            F.Nest.UnblockAccount("DEALER1", oUser.Email, oUser.Pan);
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "UnblockAccountResp").S(0));
            F.Login();
        }
    }
}
