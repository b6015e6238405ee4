// Stands in for the broker's trading server: key handshake, login chain and account endpoints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using ProTrade;

namespace TradeServer
{
    public sealed partial class TradeApi
    {
        private void AddLogin()
        {
            Add(Auth.None, c => new JObject { ["publicKey"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(st.Key1)), ["tomcatCount"] = st.Tomcat }, "GetInitialKey");
            Add(Auth.Key1, KeyThree, "GetPreAuthenticationKey");
            Add(Auth.Pre, c => Ok(new JObject { ["mode"] = (string)st.Seed["loginMode"] }), "LoginMode");
            Add(Auth.Pre, c => Ok(new JObject { ["unblockFlag"] = (string)st.Seed["unblockFlag"], ["Result"] = (string)st.Seed["unblockFlag"] }), "UnblockFlag");
            Add(Auth.Pre, ValidPwd, "ValidPwd", "Login2FA");
            Add(Auth.Pre, c => Sealed(c, ValidAns(c)), "ValidAns");
            Add(Auth.Pre, SendOtp, "SendOnMailOTP");
            Add(Auth.Pre, c => Sealed(c, ValidOtp(c)), "ValidOTP");
            Add(Auth.Pre, PasswordLogin, "Login");
            Add(Auth.Pre, NormalLogin, "NormalLogin");
            Add(Auth.Pre, QuickLogin, "quickLogin");
            Add(Auth.Any, c => Ok(new JObject { ["questions"] = string.Join("|", Catalog().Select(q => q.Value)), ["index"] = string.Join("|", Catalog().Select(q => q.Key)) }), "Displayquestions");
            Add(Auth.Any, SaveAnswers, "SaveAns");
            Add(Auth.Pre, c => Recover(c, u => ResetPassword(u)), "ForgotPassword");
            Add(Auth.Pre, c => Recover(c, u => { u.Blocked = false; u.Fails = 0; u.Note("Unblocked"); return "OK"; }), "UnblockUser");
            Add(Auth.Pre, ForgotLoginId, "ForgotLoginId");
            Add(Auth.Any, c => Devices(c, false), "login/imei/get");
            Add(Auth.Session, c => Devices(c, true), "login/imei/set");
            Add(Auth.Session, DefaultLogin, "DefaultLogin");
            Add(Auth.Session, c => { c.U.Fcm = Str(c.Req, "registrationId"); c.S.Imei = Str(c.Req, "imei"); return Ok(new JObject { ["Result"] = "Registered" }); }, "user/gcmkey/publish");
            Add(Auth.Session, Logout, "Logout");
            Add(Auth.Session, ChangePassword, "Changepwd");
            Add(Auth.Session, c => Ok(new JObject { ["LtWt"] = JObject.FromObject(c.U.LotWeight) }), "GetLotWeight");
            Add(Auth.Session, SetLotWeight, "SetLotWeight");
            Add(Auth.Session, c => new JArray(c.U.Accounts.Select(a => new JObject { ["AccountId"] = a, ["AccountType"] = AccountType(a, c.U.Uid) })), "account/type");
            Add(Auth.None, c => Ok(new JObject { ["sebi"] = (string)st.Seed["sebi"] }), "SebiDispIndex");
            Add(Auth.Session, Profile, "user/account/details");
            Add(Auth.Session, c => Ok(new JObject { ["sessionToken"] = c.S.OmToken = Hex(16), ["Result"] = c.S.OmToken }), "GetOMSessionToken");
            Add(Auth.Session, c => Ok(new JObject { ["Usermsg"] = string.Join("\n", c.U.Log.Select(l => l["time"] + " " + l["text"])) }), "Userlogsmessage");
        }

        private IEnumerable<KeyValuePair<string, string>> Catalog()
        {
            return ((JObject)st.Seed["questions"]).Properties().Select(p => new KeyValuePair<string, string>(p.Name, (string)p.Value));
        }

        private User FindUser(string uid)
        {
            User u;
            return st.Users.TryGetValue(uid ?? "", out u) ? u : null;
        }

        private JToken KeyThree(Call c)
        {
            if (!c.Raw.TrimStart().StartsWith("-----BEGIN PUBLIC KEY", StringComparison.Ordinal))
            {
                return No("Invalid key");
            }
            Handshake h = new Handshake { Key3 = Hex(32), Key2 = c.Raw };
            st.Handshakes[Crypto.KeyId(h.Key3)] = h;
            return Ok(new JObject { ["publicKey3"] = st.Crypto.prepareParameters(h.Key3, h.Key2) });
        }

        private JObject Sealed(Call c, JObject data)
        {
            return new JObject { ["jEncResp"] = st.Crypto.prepareParameters(data.ToString(), c.H.Key2) };
        }

        /// <summary>
        /// Counts a wrong password or answer; the last allowed try blocks the user.
        /// </summary>
        private string Failed(User u, string what)
        {
            int max = (int)st.Seed["maxPasswordTries"];
            if (++u.Fails >= max)
            {
                u.Blocked = true;
                u.Note("Blocked after " + u.Fails + " wrong tries");
                return "User Blocked Contact System Administrator";
            }
            return "Invalid " + what + ". " + (max - u.Fails) + " attempt(s) left";
        }

        private string CheckPassword(User u, string pwd)
        {
            if (u == null)
            {
                return "Invalid User Id";
            }
            if (u.Blocked)
            {
                return "User Blocked Contact System Administrator";
            }
            if (pwd != st.Crypto.password(u.Password))
            {
                return Failed(u, "Password");
            }
            u.Fails = 0;
            return null;
        }

        private JObject Open(User u, string key2, string imei, string account = null)
        {
            Session s = new Session { Token = Hex(16), SessionId = Hex(12), Key2 = key2, User = u, Account = account ?? u.Accounts[0], Imei = imei, LastSeen = DateTime.UtcNow };
            st.Sessions[Crypto.KeyId(s.Token)] = s;
            u.Note("Logged in on device " + imei);
            return Ok(new JObject
            {
                ["tdata"] = "OK", ["sUserToken"] = s.Token, ["UserSessionID"] = s.SessionId, ["userSessionId"] = s.SessionId, ["loginid"] = u.Uid,
                ["sAccountId"] = s.Account, ["accountName"] = u.Name, ["sPasswordReset"] = u.PasswordReset ? "Y" : "N", ["userCompliant"] = "N",
                ["userCompliantURL"] = (string)st.Seed["broker"]["userCompliantURL"], ["Emsg"] = ""
            });
        }

        private JToken ValidPwd(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            string error = CheckPassword(u, Str(c.Req, "pwd"));
            if (error != null)
            {
                return No(error);
            }
            c.H.PwdUid = u.Uid;
            c.H.Imei = Str(c.Req, "Imei", "imei");
            if (u.Answers.Count == 0)
            {
                List<KeyValuePair<string, string>> all = Catalog().ToList();
                return Ok(new JObject
                {
                    ["tdata"] = "Please Register the Questions", ["sQuestions"] = string.Join("|", all.Select(q => q.Value)),
                    ["sIndex"] = string.Join("|", all.Select(q => q.Key)), ["scount"] = all.Count.ToString()
                });
            }
            List<string> asked = u.Answers.Keys.OrderBy(k => Guid.NewGuid()).Take(2).OrderBy(k => k).ToList();
            Dictionary<string, string> catalog = Catalog().ToDictionary(q => q.Key, q => q.Value);
            return Ok(new JObject
            {
                ["tdata"] = (string)st.Seed["loginMode"] == "3" ? "OneTimePassword" : "Security Questions",
                ["sQuestions"] = string.Join("|", asked.Select(k => catalog[k])), ["sIndex"] = string.Join("|", asked), ["scount"] = asked.Count.ToString()
            });
        }

        private JObject ValidAns(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            if (u == null || c.H.PwdUid != u.Uid)
            {
                return No("Please login with your password first");
            }
            string[] index = Str(c.Req, "is").Split('-');
            string[] answers = Str(c.Req, "as").Split('-');
            bool right = index.Length == answers.Length && index.Length > 0
                && index.Zip(answers, (i, a) => u.Answers.ContainsKey(i) && string.Equals(u.Answers[i].Trim(), a.Trim(), StringComparison.OrdinalIgnoreCase)).All(x => x);
            if (!right)
            {
                return No(Failed(u, "Answers"));
            }
            c.H.AuthUid = u.Uid;
            u.Fails = 0;
            return Open(u, c.H.Key2, c.H.Imei);
        }

        private JToken SendOtp(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            if (u == null || c.H.PwdUid != u.Uid)
            {
                return No("Please login with your password first");
            }
            c.H.Otp = Random(6);
            c.H.OtpUid = u.Uid;
            c.H.OtpUntil = DateTime.UtcNow.AddSeconds((double)st.Seed["otpSeconds"]);
            st.Mail(u, "One time password", "Your one time password is " + c.H.Otp);
            return Ok(new JObject { ["Result"] = "OTP sent to your registered email id" });
        }

        private JObject ValidOtp(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            if (u == null || c.H.OtpUid != u.Uid || c.H.Otp == null)
            {
                return No("Please request an OTP first");
            }
            if (DateTime.UtcNow > c.H.OtpUntil)
            {
                c.H.Otp = null;
                return No("OTP expired, please request a new one");
            }
            if (Str(c.Req, "Pwd", "otp") != c.H.Otp)
            {
                return No(Failed(u, "OTP"));
            }
            c.H.Otp = null;
            c.H.AuthUid = u.Uid;
            u.Fails = 0;
            return Open(u, c.H.Key2, c.H.Imei);
        }

        /// <summary>
        /// A password login completes at once on a trusted device, and asks for an OTP on any other.
        /// </summary>
        private JToken PasswordLogin(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            string error = CheckPassword(u, Str(c.Req, "pwd"));
            if (error != null)
            {
                return No(error);
            }
            c.H.PwdUid = u.Uid;
            c.H.Imei = Str(c.Req, "imei");
            if (u.Devices.Any(d => (string)d["imei"] == c.H.Imei))
            {
                c.H.AuthUid = u.Uid;
                return Open(u, c.H.Key2, c.H.Imei);
            }
            return Ok(new JObject { ["tdata"] = "OneTimePassword" });
        }

        private JToken NormalLogin(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            string account = Str(c.Req, "aAccountID");
            if (u == null || c.H.AuthUid != u.Uid)
            {
                return No("Please complete the login first");
            }
            return u.Accounts.Contains(account) ? Open(u, c.H.Key2, c.H.Imei, account) : No("Invalid account id");
        }

        private JToken QuickLogin(Call c)
        {
            User u = FindUser(Str(c.Req, "uid"));
            if (u == null)
            {
                return No("uid details is not available.");
            }
            if (u.Blocked)
            {
                return No("Error occurred : User Blocked User Is Blocked");
            }
            string second = Str(c.Req, "panOrdob").ToLowerInvariant();
            if (Str(c.Req, "pwd") != st.Crypto.password(u.Password) || (second != u.Pan && second != u.Dob))
            {
                string error = Failed(u, "Credentials");
                return No(u.Blocked ? "Error occurred : User Blocked User Is Blocked" : "Not able to retrieve quickLogin");
            }
            u.Fails = 0;
            return Open(u, c.H.Key2, Str(c.Req, "imei"));
        }

        private JToken SaveAnswers(Call c)
        {
            User u = c.U ?? (c.H.PwdUid != null && string.Equals(c.H.PwdUid, Str(c.Req, "uid"), StringComparison.OrdinalIgnoreCase) ? FindUser(c.H.PwdUid) : null);
            if (u == null)
            {
                return No("Please login with your password first");
            }
            string[] parts = Str(c.Req, "qa").Split('|');
            Dictionary<string, string> catalog = Catalog().ToDictionary(q => q.Key, q => q.Value);
            Dictionary<string, string> answers = new Dictionary<string, string>();
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                if (!catalog.ContainsKey(parts[i]) || parts[i + 1].Trim().Length == 0)
                {
                    return No("Invalid question or empty answer");
                }
                answers[parts[i]] = parts[i + 1].Trim();
            }
            if (answers.Count < 2)
            {
                return No("Please answer at least 2 questions");
            }
            u.Answers = answers;
            u.Note("Security questions saved");
            return Ok(new JObject { ["Result"] = "Your answers have been saved successfully" });
        }

        /// <summary>
        /// Forgot password and unblock: the user id, e-mail and PAN or date of birth must match.
        /// </summary>
        private JToken Recover(Call c, Func<User, string> action)
        {
            User u = FindUser(Str(c.Req, "uid"));
            string second = Str(c.Req, "dobOrpan").ToLowerInvariant();
            if (u == null || !string.Equals(u.Email, Str(c.Req, "email"), StringComparison.OrdinalIgnoreCase) || (second != u.Pan && second != u.Dob))
            {
                return No("Details entered do not match our records");
            }
            return Ok(new JObject { ["Result"] = action(u) });
        }

        private string ResetPassword(User u)
        {
            u.Password = "Tp" + Random(6) + "x";
            u.PasswordHistory.Add(u.Password);
            u.PasswordReset = true;
            u.Blocked = false;
            u.Fails = 0;
            st.Mail(u, "Password reset", "Your new password is " + u.Password);
            u.Note("Password reset");
            return "OK";
        }

        private JToken ForgotLoginId(Call c)
        {
            string pan = Str(c.Req, "panno").ToLowerInvariant();
            bool cell = Str(c.Req, "mode") == "CELL";
            string contact = Str(c.Req, cell ? "mobilenumber" : "emailid");
            User u = st.Users.Values.FirstOrDefault(x => x.Pan == pan && string.Equals(cell ? x.Mobile : x.Email, contact, StringComparison.OrdinalIgnoreCase));
            if (u == null)
            {
                return No("Details entered do not match our records");
            }
            st.Mail(u, "Login id", "Your login id is " + u.Uid);
            return Ok(new JObject { ["msg"] = "SUCCESS" });
        }

        private JToken Devices(Call c, bool change)
        {
            User u = c.U ?? (string.Equals(c.H.PwdUid, Str(c.Req, "user"), StringComparison.OrdinalIgnoreCase) ? FindUser(c.H.PwdUid) : null);
            if (u == null)
            {
                return No("Please login with your password first");
            }
            if (change)
            {
                List<string> imeis = (c.Req["ImeiDevice"] as JArray ?? new JArray()).Select(d => Str((JObject)d, "imei")).ToList();
                if (Str(c.Req, "type") == "delete")
                {
                    u.Devices.RemoveAll(d => imeis.Contains((string)d["imei"]));
                }
                else
                {
                    foreach (JObject d in (c.Req["ImeiDevice"] as JArray ?? new JArray()).Where(d => !u.Devices.Any(x => (string)x["imei"] == Str((JObject)d, "imei"))))
                    {
                        u.Devices.Add(new JObject { ["imei"] = Str(d, "imei"), ["device"] = Str(d, "device") });
                    }
                }
            }
            return Ok(new JObject { ["imeiDevice"] = new JArray(u.Devices.Select(d => d.ToString(Newtonsoft.Json.Formatting.None))), ["Result"] = "OK" });
        }

        private JToken DefaultLogin(Call c)
        {
            User u = c.U;
            JObject groups = new JObject();
            foreach (JProperty group in st.Seed["groups"])
            {
                JArray rows = new JArray(group.Value.Select(e => (string)e).Where(e => u.Exchanges.Contains(e))
                    .Select(e => new JObject { ["product"] = st.Seed["products"][e].DeepClone(), ["exchseg"] = st.Segment(e), ["exch"] = e }));
                if (rows.Count > 0)
                {
                    groups[group.Name] = rows;
                }
            }
            List<string> products = u.Exchanges.SelectMany(e => st.Seed["products"][e].Select(p => (string)p)).Distinct().ToList();
            return Ok(new JObject
            {
                ["sAccountId"] = c.S.Account, ["accountName"] = u.Name, ["email"] = u.Email, ["exarr"] = new JArray(u.Exchanges), ["prarr"] = new JArray(products),
                ["orarr"] = st.Seed["orderTypes"].DeepClone(), ["exchDeatil"] = groups, ["s_prdt_ali"] = string.Join("||", products.Select(p => p + ":" + p)),
                ["brkname"] = (string)st.Seed["broker"]["name"], ["brnchid"] = (string)st.Seed["broker"]["branch"], ["dmw"] = u.DefaultWatchlist,
                ["MaxMWCount"] = "10", ["ltwtEnable"] = "Y", ["sTransFlg"] = "NO", ["pwdSplChar"] = "Y", ["Weblink"] = st.Seed["weblinks"].DeepClone()
            });
        }

        private JToken Logout(Call c)
        {
            st.Sessions.Remove(Crypto.KeyId(c.S.Token));
            c.U.Note("Logged out");
            return Ok(new JObject { ["Result"] = "Logged out successfully" });
        }

        /// <summary>
        /// Takes the passwords as typed: 6 to 12 characters with a letter and a digit, unlike the
        /// last three.
        /// </summary>
        private JToken ChangePassword(Call c)
        {
            User u = c.U;
            string old = Str(c.Req, "sOldPwd"), fresh = Str(c.Req, "sNewPwd");
            if (old != u.Password && old != st.Crypto.password(u.Password))
            {
                return No("Old password is incorrect");
            }
            if (fresh.Length < 6 || fresh.Length > 12 || !fresh.Any(char.IsLetter) || !fresh.Any(char.IsDigit))
            {
                return No("Password must be 6 to 12 characters with letters and digits");
            }
            if (u.PasswordHistory.Skip(Math.Max(0, u.PasswordHistory.Count - 3)).Contains(fresh))
            {
                return No("Password entered was among previous passwords.");
            }
            u.Password = fresh;
            u.PasswordHistory.Add(fresh);
            u.PasswordReset = false;
            u.Note("Password changed");
            return Ok(new JObject { ["Result"] = "Password changed successfully" });
        }

        private JToken SetLotWeight(Call c)
        {
            JToken given = c.Req["LtWt"];
            IEnumerable<string[]> pairs = given is JObject o
                ? o.Properties().Select(p => new[] { p.Name, (string)p.Value })
                : Str(c.Req, "LtWt", "lotweight").Split('|').Select(p => p.Split(':')).Where(p => p.Length == 2);
            foreach (string[] pair in pairs)
            {
                if (!c.U.Exchanges.Contains(pair[0]) || (pair[1] != "L" && pair[1] != "W"))
                {
                    return No("Invalid lot/weight value for " + pair[0]);
                }
                c.U.LotWeight[pair[0]] = pair[1];
            }
            return Ok(new JObject { ["Result"] = "Lot/weight saved", ["LtWt"] = JObject.FromObject(c.U.LotWeight) });
        }

        private static string AccountType(string account, string uid)
        {
            string[] types = { "NRE PIS", "NRE NON PIS", "NRO PIS", "NRO NON PIS" };
            int last = account.Length > uid.Length ? account[account.Length - 1] - '1' : -1;
            return last >= 0 && last < types.Length ? types[last] : "RESIDENT";
        }

        private JToken Profile(Call c)
        {
            User u = c.U;
            string account = Str(c.Req, "acctId");
            return Ok(new JObject
            {
                ["accountId"] = account.Length > 0 ? account : c.S.Account, ["accountName"] = u.Name, ["cellAddr"] = u.Mobile, ["emailAddr"] = u.Email,
                ["panNo"] = u.Pan.ToUpperInvariant(), ["dob"] = u.Dob, ["dpAccountNumber"] = u.Dp, ["exchEnabled"] = string.Join("|", u.Exchanges),
                ["bankName"] = "Bank of " + u.Name, ["bankAccountNo"] = u.Bank,
                ["bankdetails"] = new JArray(new JObject { ["bankAccountNo"] = u.Bank, ["bankName"] = "Bank of " + u.Name, ["ifscCode"] = "BANK0000001" }),
                ["brokerName"] = (string)st.Seed["broker"]["name"], ["branchId"] = (string)st.Seed["broker"]["branch"]
            });
        }
    }
}
