// Stand-in for the trading server that CSNest talks to: login chain, sessions, passwords, OTP, questions, images and user details.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.matching;

namespace OmneServer
{
    public partial class NestHandlers
    {
        private void AddLogin()
        {
            Add("om_login", c => Login(c, false));
            Add("om_quick_login", c => Login(c, true));
            Add("om_verify_answer_and_login", VerifyAnswers);
            Add("nlm_unregister", c => { });
            Add("nlm_register", NlmRegister);
            Add("om_get_user_peer_data", PeerData);
            Add("om_get_all_clients", AllClients);
            Add("om_get_user_session_id", c => { NestUser oUser = Known(c, c.S(31003)); if (oUser == null) return; if (c.Link.sUser == null) c.Link.sPending = oUser.Id; c.Row(63259, oUser.SessionId); });
            Add("om_update_session_id", c => { NestUser oUser = Self(c); if (oUser != null) oUser.Reserved = c.S(54131); });
            Add("om_get_session_id", c => { NestUser oUser = Self(c); if (oUser != null) c.Row(54131, oUser.Reserved); });
            Add("om_logout", Logout);
            Add("om_get_questions", c => { if (c.User() != null) foreach (NestText q in c.State.Seed.Questions) c.Row((int)BaseEnums.Tags.KbqId, q.Index, (int)BaseEnums.Tags.Description, q.Text); });
            Add("om_set_question_index_answer", SetAnswers);
            Add("om_get_all_mu_images", c => { foreach (string s in c.State.Seed.Images) c.Row(53005, s); });
            Add("om_modify_user", c => { NestUser oUser = Pending(c); string sImage = Image(c, c.S(48154)); if (oUser != null && sImage != null) oUser.Image = sImage; });
            Add("om_get_image", c => { NestUser oUser = Known(c, c.S(31003)); if (oUser != null) c.Top(53005, oUser.Image); });
            Add("mrv_tfd", c => { string sImage = Image(c, c.S(53005)); if (sImage != null) c.Row(FIELDS.REG_SECRET_QUES, Encoding.UTF8.GetBytes("<svg xmlns='http://www.w3.org/2000/svg'><title>" + sImage + "</title><circle r='" + (8 + sImage.Length) + "'/></svg>")); });
            Add("om_change_password", ChangePassword);
            Add("om_forgot_password", c => { NestUser oUser = Verified(c); if (oUser == null) return; oUser.Password = "Tmp@" + c.State.Next("").Substring(1); oUser.PasswordExpired = true; Send(c, oUser, "temporary password " + oUser.Password); });
            Add("om_forgot_password_generate_otp", c => NewOtp(c, Verified(c), "forgot"));
            Add("om_unblock_user_generate_otp", c => { NestUser oUser = Verified(c); if (oUser != null && !oUser.Blocked) c.Fail("User " + oUser.Id + " is not blocked"); else NewOtp(c, oUser, "unblock"); });
            Add("om_generate_otp", c => NewOtp(c, Known(c, c.S(31003)), "login"));
            Add("om_resend_otp", c => { NestUser oUser = Known(c, c.S(31003)); if (oUser != null && oUser.OtpPurpose == "") c.Fail("No OTP to resend"); else if (oUser != null) Send(c, oUser, "OTP " + oUser.Otp); });
            Add("om_authenticate_forgot_password_otp", AuthOtp);
            Add("om_validate_otp", AuthOtp);
            Add("om_set_cnt_password", c => { NestUser oUser = Known(c, c.S(31003)); if (oUser == null) return; if (!oUser.OtpVerified || oUser.OtpPurpose != "forgot") c.Fail("OTP not verified"); else if (Strong(c, oUser, c.S(30004))) { oUser.Password = c.S(30004); oUser.OtpVerified = false; oUser.OtpPurpose = ""; oUser.PasswordExpired = false; } });
            Add("om_validate_input_parameter", c => { NestUser oUser = Verified(c); if (oUser != null && !oUser.Blocked) c.Fail("User " + oUser.Id + " is not blocked"); else if (oUser != null) { oUser.Blocked = false; oUser.iLoginCount = 0; } });
            Add("om_forgot_loginid", ForgotLoginId);
            Add("om_get_user_info", c => { NestUser oUser = c.User(); if (oUser != null) c.Row(64053, oUser.Branch, 64056, oUser.Broker, 54036, oUser.Type, 64030, oUser.Products); });
            Add("om_get_user_product_exch_details", c => { NestUser oUser = c.User(); if (oUser != null) c.Row(64030, oUser.Products.SelectMany(p => oUser.Exchanges.Select(e => e + ":" + p))); });
            Add(OMNest.ACCT_USER_PROFILE_RQ, Profile);
        }

        private static NestUser Known(NestCtx c, string sUser)
        {
            NestUser oUser;
            if (c.State.dctUsers.TryGetValue(sUser, out oUser))
                return oUser;
            c.Fail("Invalid user id " + sUser);
            return null;
        }

        // The user named in the request, when it is the one this connection logged in as.
        private static NestUser Self(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser != null && !string.Equals(c.S(31003), oUser.Id, StringComparison.OrdinalIgnoreCase))
            {
                c.Fail("User " + c.S(31003) + " is not the logged in user");
                return null;
            }
            return oUser;
        }

        // The user named in the request, when this connection has checked its password (logged in or in the middle of logging in).
        private static NestUser Pending(NestCtx c)
        {
            string sUser = c.S(31003);
            if (!string.Equals(sUser, c.Link.sUser ?? c.Link.sPending, StringComparison.OrdinalIgnoreCase))
            {
                c.Fail("User " + sUser + " has not been authenticated");
                return null;
            }
            return Known(c, sUser);
        }

        // The user named in the request, when the e-mail, PAN and cell number given match the ones on record.
        private static NestUser Verified(NestCtx c)
        {
            NestUser oUser = Known(c, c.S(31003));
            if (oUser == null)
                return null;
            if ((c.Has(50110) && !string.Equals(c.S(50110), oUser.Email, StringComparison.OrdinalIgnoreCase)) || (c.Has(64916) && c.S(64916) != oUser.Pan) || (c.Has(50111) && c.S(50111) != oUser.Cell) || !(c.Has(50110) || c.Has(64916) || c.Has(50111)))
            {
                c.Fail("Details do not match the records of " + oUser.Id);
                return null;
            }
            return oUser;
        }

        private static string Image(NestCtx c, string sImage)
        {
            List<string> lstImages = c.State.Seed.Images;
            int iIndex;
            if (int.TryParse(sImage, out iIndex) && iIndex >= 0 && iIndex < lstImages.Count)
                return lstImages[iIndex];
            if (lstImages.Contains(sImage))
                return sImage;
            c.Fail("Invalid image " + sImage);
            return null;
        }

        // What a real server would send by e-mail or SMS is written to the console.
        private static void Send(NestCtx c, NestUser oUser, string sWhat)
        {
            string sMode = c.S(54239) == "" ? "EMAIL" : c.S(54239);
            Console.WriteLine("[" + sMode + " to " + (sMode == "CELL" ? oUser.Cell : sMode == "BOTH" ? oUser.Email + "," + oUser.Cell : oUser.Email) + "] " + oUser.Id + ": " + sWhat);
        }

        private static void NewOtp(NestCtx c, NestUser oUser, string sPurpose)
        {
            if (oUser == null)
                return;
            oUser.Otp = (100000 + (Math.Abs((oUser.Id + c.State.Next("")).GetHashCode()) % 900000)).ToString();
            oUser.OtpPurpose = sPurpose;
            oUser.OtpVerified = false;
            Send(c, oUser, "OTP " + oUser.Otp);
        }

        private static void AuthOtp(NestCtx c)
        {
            NestUser oUser = Known(c, c.S(31003));
            if (oUser == null)
                return;
            if (oUser.OtpPurpose == "" || c.S(43450) != oUser.Otp)
            {
                c.Fail("Invalid OTP");
                return;
            }
            oUser.OtpVerified = true;
            if (oUser.OtpPurpose == "unblock")
            {
                oUser.Blocked = false;
                oUser.iLoginCount = 0;
                oUser.OtpPurpose = "";
            }
        }

        private static bool Strong(NestCtx c, NestUser oUser, string sPassword)
        {
            if (sPassword.Length < 8 || !sPassword.Any(char.IsDigit) || !sPassword.Any(char.IsLetter))
                c.Fail("Password must have at least 8 characters with letters and digits");
            else if (sPassword == oUser.Password)
                c.Fail("New password must differ from the old one");
            return c.lstErrors.Count == 0;
        }

        private void Login(NestCtx c, bool bQuick)
        {
            NestUser oUser;
            if (!c.State.dctUsers.TryGetValue(c.S(31003), out oUser) || oUser.Password != c.Rq.OMgetDataString(30004, 0))
            {
                if (oUser != null && ++oUser.iLoginCount >= 3 && !oUser.Blocked)
                {
                    oUser.Blocked = true;
                    c.lstAfter.Add(() => c.Server.EndSessions(c.Link, oUser.Id, Nest.Nm((int)BaseEnums.Tags.AlertName, "user logged out", (int)BaseEnums.Tags.ActiveUserProfile, oUser.Id)));
                }
                c.Fail("Invalid user id or password");
                return;
            }
            if (oUser.Blocked)
            {
                c.Fail("User is blocked");
                return;
            }
            oUser.iLoginCount = 0;
            c.Link.sPending = oUser.Id;
            c.Link.lstAsked = null;
            if (oUser.SecondFactor == "REG")
            {
                c.Fail("1755");
                c.Top(FIELDS.REG_SECRET_QUES, c.State.Seed.Questions.Select(q => q.Text), 53005, c.State.Seed.Questions.Select(q => q.Index));
            }
            else if (bQuick && oUser.SecondFactor != "")
            {
                if (c.S(20008) != oUser.Otp)
                    c.Fail("Invalid OTP");
                else
                    Welcome(c, oUser);
            }
            else if (oUser.SecondFactor == "2FA")
            {
                List<string> lstIdx = oUser.Answers.Keys.OrderBy(k => int.Parse(k)).ToList();
                int iStart = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerSecond % lstIdx.Count);
                c.Link.lstAsked = new List<string> { lstIdx[iStart], lstIdx[(iStart + 1) % lstIdx.Count] };
                c.Fail("1753");
                c.Top(FIELDS.REG_SECRET_QUES, c.Link.lstAsked.Select(i => c.State.Seed.Questions.First(q => q.Index == i).Text), 53005, c.Link.lstAsked);
            }
            else if (oUser.SecondFactor == "OTP")
            {
                NewOtp(c, oUser, "login");
                c.Fail("1759");
            }
            else
                Welcome(c, oUser);
        }

        private void VerifyAnswers(NestCtx c)
        {
            NestUser oUser = Pending(c);
            if (oUser == null)
                return;
            Dictionary<string, string> dctGiven = c.All(43436).Select(s => s.Split(new[] { ' ' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1]);
            if (c.Link.lstAsked == null || c.Link.lstAsked.Any(i => !dctGiven.ContainsKey(i) || !string.Equals(dctGiven[i], oUser.Answers[i], StringComparison.OrdinalIgnoreCase)))
            {
                c.Fail("Invalid answers");
                return;
            }
            Welcome(c, oUser);
        }

        // The status message of a successful login carries the user's details.
        private static void Welcome(NestCtx c, NestUser oUser)
        {
            c.Link.lstAsked = null;
            c.Top(FIELDS.ACCOUNT, oUser.Id, FIELDS.PASSWORD_RESET, oUser.PasswordExpired, FIELDS.NUMBER, oUser.PasswordDays, FIELDS.TIME_12_HOUR, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture),
                FIELDS.USER_TYPE, oUser.Type, FIELDS.RESET_TRANSMISSION_PASSWORD, "N", FIELDS.ECA_ACK_COMPLIANT, "Y");
        }

        private static void NlmRegister(NestCtx c)
        {
            NestUser oUser = Known(c, c.S(FIELDS.ACCOUNT));
            if (oUser == null)
                return;
            string sProduct = oUser.Type == "INVESTOR_CLIENT" ? "INVESTOR_QAPI" : "QAPI";
            if (c.Link.sPending != oUser.Id)
                c.Row(20008, "user not authenticated");
            else if (c.S(FIELDS.PROD_CODE) != sProduct && !c.S(FIELDS.PROD_CODE).StartsWith(sProduct + "_"))
                c.Row(20008, "product " + c.S(FIELDS.PROD_CODE) + " not enabled for " + oUser.Type);
            else
                c.Row(21215, sProduct);
        }

        private static void PeerData(NestCtx c)
        {
            NestUser oUser = Pending(c);
            if (oUser == null)
                return;
            List<string> lstCaps = oUser.Type == "INVESTOR_CLIENT" ? new List<string>() : new List<string> { "oc_put", "oc_modify", "oc_cancel" };
            c.Row(64056, oUser.Broker, 64053, oUser.Branch, 63225, oUser.ClientOverview, 54036, oUser.Type, 64030, oUser.Products, 63001, oUser.Exchanges,
                28561, "COMAPI", 64710, DateTime.Today.AddDays(oUser.PasswordDays).ToString("dd/MM/yyyy"), 63212, "COMAPI", 61635, lstCaps);
        }

        // The last step of every login: the connection becomes the user's session and older sessions of the user are told to log out.
        private void AllClients(NestCtx c)
        {
            NestUser oUser = Pending(c);
            if (oUser == null)
                return;
            foreach (string sAccount in oUser.Accounts)
            {
                NestAccount oAcct = c.State.dctAccounts[sAccount];
                c.Row((int)CGateway.CustomTags.AssignedClients, sAccount, 54001, sAccount, 54003, oAcct.Member, 54002, oAcct.Type, 12014, oAcct.Name);
            }
            if (c.Link.sUser == oUser.Id)
                return;
            c.Link.sUser = oUser.Id;
            c.Link.sPending = null;
            oUser.SessionId = c.State.Next("SID" + oUser.Id.Length) + DateTime.Now.ToString("HHmmss");
            c.lstAfter.Add(() => c.Server.EndSessions(c.Link, oUser.Id, Nest.Nm((int)BaseEnums.Tags.ProcessId, Environment.ProcessId, (int)BaseEnums.Tags.PageName, "login", (int)BaseEnums.Tags.ActiveTraderID, oUser.Id)));
        }

        private void Logout(NestCtx c)
        {
            NestUser oUser = Self(c);
            if (oUser == null)
                return;
            c.Link.sUser = null;
        }

        private static void SetAnswers(NestCtx c)
        {
            NestUser oUser = Pending(c);
            if (oUser == null)
                return;
            Dictionary<string, string> dctAnswers = new Dictionary<string, string>();
            foreach (string[] asPair in c.All(43436).Select(s => s.Split(new[] { ' ' }, 2)))
            {
                if (asPair.Length < 2 || asPair[1].Trim() == "" || !c.State.Seed.Questions.Any(q => q.Index == asPair[0]) || dctAnswers.ContainsKey(asPair[0]))
                {
                    c.Fail("Each of the 5 answers needs its own question index and a text");
                    return;
                }
                dctAnswers[asPair[0]] = asPair[1].Trim().ToLowerInvariant();
            }
            if (dctAnswers.Count != 5)
            {
                c.Fail("5 answers are needed");
                return;
            }
            oUser.Answers = dctAnswers;
            if (oUser.SecondFactor == "REG")
                oUser.SecondFactor = "2FA";
        }

        private static void ChangePassword(NestCtx c)
        {
            NestUser oUser = Pending(c);
            if (oUser == null)
                return;
            if (c.Rq.OMgetDataString(54023, 0) != oUser.Password)
                c.Fail("Old password is wrong");
            else if (Strong(c, oUser, c.Rq.OMgetDataString(54022, 0) ?? ""))
            {
                oUser.Password = c.Rq.OMgetDataString(54022, 0);
                oUser.PasswordExpired = false;
                oUser.PasswordDays = 90;
                c.Top(20008, "Password changed, valid for " + oUser.PasswordDays + " days");
            }
        }

        private static void ForgotLoginId(NestCtx c)
        {
            NestUser oUser = c.State.Seed.Users.FirstOrDefault(u => u.Pan == c.S(64916) && (!c.Has(50110) || string.Equals(u.Email, c.S(50110), StringComparison.OrdinalIgnoreCase)) && (!c.Has(50111) || u.Cell == c.S(50111)));
            if (oUser == null)
                c.Fail("No user with these details");
            else
            {
                c.Top(31003, oUser.Id);
                if (c.S(54239) != "NONE")
                    Send(c, oUser, "login id " + oUser.Id);
            }
        }

        private static void Profile(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(OMNest.F_CLIENT_ACCOUNT_ID)))
                return;
            NestAccount oAcct = c.State.dctAccounts[c.S(OMNest.F_CLIENT_ACCOUNT_ID)];
            NestUser oHolder = c.State.Seed.Users.FirstOrDefault(u => u.Id == oAcct.Id) ?? oUser;
            c.Row(50110, oHolder.Email, 50111, oHolder.Cell, 54001, oAcct.Id, 64911, "", 64953, "", 64969, "", 64966, oAcct.DpAccount, 64056, oUser.Broker, 64916, oHolder.Pan,
                61607, oAcct.Name, 61608, oAcct.Type, 61609, oAcct.Member, 61610, Nest.F(oAcct.Cash), 61611, Nest.F(oAcct.Adhoc));
        }
    }
}
