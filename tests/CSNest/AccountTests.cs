using System.Linq;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    [Collection("CSNest")]
    public class AccountTests
    {
        private readonly NestFixture F;

        public AccountTests(NestFixture oFixture)
        {
            F = oFixture;
        }

        [Fact]
        public void Forgotten_password_is_reset_through_an_otp_and_the_old_one_changed_after_login()
        {
            F.Logout();
            NestUser oUser = F.State.dctUsers["LOCKED1"];
            int iMark = F.Rec.Mark();
            F.Nest.ForgotLoginIdByPAN(oUser.Email, oUser.Pan, "", "NONE");
            Call oId = F.Rec.Wait(iMark, "ForgotLoginIdByPANResp");
            Assert.Equal(("SUCCESS", "LOCKED1"), (oId.S(0), oId.S(1)));

            F.Nest.Login("LOCKED1", oUser.Password, "127.0.0.1");
            Assert.Equal("Login failed: User is blocked", F.Rec.Wait(iMark, "LoginResponse").S(0));
            F.Nest.UnblockAccountOTP(oUser.Cell, oUser.Pan, "", "LOCKED1", "CELL");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "UnblockAccountOTPResp").S(0));
            F.Nest.AuthUnblockAccountOTP(oUser.Otp, "LOCKED1");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "AuthUnblockAccountOTPResp").S(0));

            iMark = F.Rec.Mark();
            F.Nest.ForgotPassOTP(oUser.Cell, oUser.Pan, "", "LOCKED1", "EMAIL");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "ForgetPasswordResp").S(0));
            F.Nest.SetNewPassCNT("LOCKED1", "Fresh@2025");
            Assert.Equal("FAILURE: OTP not verified", F.Rec.Wait(iMark, "SetNewPassCNTResp").S(0));
            F.Nest.AuthForgotPassOTP("111111", "LOCKED1");
            Assert.Equal("FAILURE: Invalid OTP", F.Rec.Wait(iMark, "AuthForgotPassOTPResp").S(0));
            iMark = F.Rec.Mark();
            F.Nest.AuthForgotPassOTP(oUser.Otp, "LOCKED1");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "AuthForgotPassOTPResp").S(0));
            F.Nest.SetNewPassCNT("LOCKED1", "Fresh@2025");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "SetNewPassCNTResp").S(0));

            F.Login("LOCKED1");
            iMark = F.Rec.Mark();
            F.Nest.ChangePassword("LOCKED1", "Fresh@2024", "Newer@2026");
            Assert.Equal("FAILURE: Old password is wrong", F.Rec.Wait(iMark, "ChangePasswordResponse").S(0));
            F.Nest.ChangePassword("LOCKED1", "Fresh@2025", "short");
            Assert.StartsWith("FAILURE: Password must have at least 8", F.Rec.Wait(iMark, "ChangePasswordResponse", c => c.S(0) != "FAILURE: Old password is wrong").S(0));
            iMark = F.Rec.Mark();
            F.Nest.ChangePassword("LOCKED1", "Fresh@2025", "Newer@2026");
            Assert.StartsWith("SUCCESS: Password changed", F.Rec.Wait(iMark, "ChangePasswordResponse").S(0));
            Assert.Equal("Newer@2026", oUser.Password);
            F.Logout();
        }

        [Fact]
        public void General_otp_is_generated_and_validated()
        {
            NestUser oUser = F.State.dctUsers["DEALER1"];
            int iMark = F.Rec.Mark();
            F.Nest.GeneralOTP("DEALER1", "GENERATE", "BOTH");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "GeneralOTPResp").S(0));
            F.Nest.AuthGeneralOTP("999999x", "DEALER1");
            Assert.Equal("FAILURE: Invalid OTP", F.Rec.Wait(iMark, "AuthGeneralOTPResp").S(0));
            iMark = F.Rec.Mark();
            F.Nest.AuthGeneralOTP(oUser.Otp, "DEALER1");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "AuthGeneralOTPResp").S(0));
            Assert.True(oUser.OtpVerified);
        }

        [Fact]
        public void Questions_and_images_come_from_the_server_and_the_users_image_is_saved()
        {
            F.Login();
            int iMark = F.Rec.Mark();
            F.Nest.GetAllQuestions();
            Assert.Equal(F.State.Seed.Questions.Select(q => q.Index + "|" + q.Text), F.Rec.List(iMark, "GetAllQuestions", "GetAllQuestionsEnd").Select(c => c.S(0) + "|" + c.S(1)));
            F.Nest.GetAllImages();
            Assert.Equal(F.State.Seed.Images, F.Rec.List(iMark, "GetAllImages", "GetAllImagesEnd").Select(c => c.S(0)));
            F.Nest.SaveImage("DEALER1", "5");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "SaveImageResp").S(0));
            F.Nest.GetImage("DEALER1");
            Assert.Equal(F.State.Seed.Images[5], F.Rec.Wait(iMark, "GetImage").S(0));
            F.Nest.RetrieveImage("boat");
            Assert.Contains("<title>boat</title>", System.Text.Encoding.UTF8.GetString((byte[])F.Rec.List(iMark, "RetrieveImage", "RetrieveImageEnd").Single().Args[0]));
            F.Nest.SaveImage("DEALER1", "99");
            Assert.Equal("[SaveImageCB_notify]: Invalid image 99", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }

        [Fact]
        public void User_and_account_details_come_from_the_users_record()
        {
            F.Login();
            NestUser oUser = F.State.dctUsers["DEALER1"];
            int iMark = F.Rec.Mark();
            F.Nest.GetUserDetails();
            Call oDetails = F.Rec.Wait(iMark, "SendUserDetails");
            Assert.Equal(new object[] { "HO", "BRK01", "DEALER", "CNC|MIS|NRML|CO|BO" }, oDetails.Args);

            F.Nest.GetAccounts();
            Assert.Equal(new[] { "CL001|CLIENT|BRK01|Asha Kulkarni", "CL002|CLIENT|BRK01|Ravi Menon" }, F.Rec.List(iMark, "GetAllAccounts", "GetAccountsEnd").Select(c => string.Join("|", c.Args)));
            F.Nest.GetExchanges();
            Assert.Equal(oUser.Exchanges, F.Rec.List(iMark, "GetExchanges", "GetExchangesEnd").Select(c => c.S(0)));
            F.Nest.GetUserProductExch();
            Assert.Equal(15, F.Rec.List(iMark, "GetUserProductExchResp", "GetUserProductExchRespEnd").Count);
            F.Nest.GetExtendedUserDtls();
            Call oExt = F.Rec.Wait(iMark, "ExtendedUserDtls");
            Assert.Equal(("DEALER", "CNC|MIS|NRML|CO|BO", "nse_cm|bse_cm|nse_fo", "Y|Y|Y"), (oExt.S(0), oExt.S(3), oExt.S(9), oExt.S(12)));
            F.Nest.GetUserProfile("CL002");
            Assert.Contains("1201000000000022", F.Rec.Wait(iMark, "SendUserProfile").Args);
            F.Nest.GetUserProfile("CL005");
            Assert.Equal("[GetUserProfileCB_notify]: Account CL005 is not mapped to user DEALER1", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }
    }
}
