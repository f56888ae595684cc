/*
 * Tests member administration through the dispatcher, acting as an administrator made by the
 * Com_WebStage registration, and checks roles, users and rights against the Master database. Admin
 * first clears the role tree kept under "_user_role" and the static member dictionary. Both
 * outlive a single Site and could otherwise still hold an earlier test's roles and users. Users
 * are made either by Site.SignUp, through the user plugin, or by the plugin's own CreateUser with
 * a role id. Ids are sent as JSON arrays of strings.
 */
using System.Collections.Generic;
using System.Reflection;
using Any.Arithmetic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Com_Member;
using Xunit;

namespace Any.Tests
{
    public class MemberTests
    {
        /// <summary>
        /// Makes the administrator of a new site by its first-run registration (022), signs it in
        /// and opens the member page, as the admin pages do; the plugin's role tree and member
        /// list, kept for the process, are dropped first.
        /// </summary>
        private static Browser Admin(string name)
        {
            // Removing the tree under this key means no tree built from an earlier test's database
            // is reused.
            new TreeManager<List<RoleTreeNode>, RoleTreeNode>().Remove("_user_role");
            // Sets the private static _MemberDic to null by reflection, dropping the member list
            // an earlier test left behind.
            typeof(MemberManager).GetField("_MemberDic", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_WebStage", "Regist", name, name + "@example.test", "secret1", "secret1"));
            Browser admin = Site.SignIn(name);
            // The role test also calls GetMember again after creating a role, before it checks for
            // a duplicate name.
            admin.Call("Com_Member", "GetMember");
            return admin;
        }

        private static string Id(string name)
        {
            List<User> users = new ORMManager().FindBy<User>(DBSource.Master, Expression.WhereEqual("name", name), null);
            // Returns null when no user has the name, which the delete test uses to confirm
            // removal. Otherwise returns the id as text.
            return 0 == users.Count ? null : users[0].Id.ToString();
        }

        private static string RoleId(string name)
        {
            return new ORMManager().FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", name), null)[0].Id.ToString();
        }

        private static string CreateUser(Browser admin, string name, string role)
        {
            // Password and confirmation are the same "secret1" that Site.SignIn uses. The role is
            // passed by id, not by name.
            return admin.Call("Com_Member", "CreateUser", name, name + "@example.test", "secret1", "secret1", RoleId(role));
        }

        [Fact]
        public void WorkspacePageAndRoleTree()
        {
            using (new Site())
            {
                Browser admin = Admin("ari");
                Assert.Contains("sortKey:'FristTime'", admin.Call("Com_Member", "GetMember"));
                Assert.Contains("\"Name\":\"Guest\"", admin.Call("Com_Member", "GetCatalogTreeList"));
            }
        }

        [Fact]
        public void DataPagingListsTheRoleUsersAndMarksTheUnaudited()
        {
            using (new Site())
            {
                Browser admin = Admin("abe");
                Site.SignUp("gina", "Guest");
                CreateUser(admin, "kurt", "Guest");
                // The second argument picks the role. Guest lists both Guest users but not the
                // administrator. The empty role in the last call lists the administrator as well.
                string page = admin.Call("Com_Member", "GetDataPaging", "0", "Guest", "0", "10", "FristTime", "false", "", "");
                Assert.Matches("\"Title\":\"[^\"]*gina\"", page);
                Assert.DoesNotMatch("\"Title\":\"[^\"]*abe\"", page);
                Assert.Matches("\\[未审\\]</font>\",\"Title\":\"[^\"]*kurt\"", page.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Matches("\"Title\":\"[^\"]*abe\"", admin.Call("Com_Member", "GetDataPaging", "0", "", "0", "10", "FristTime", "false", "", ""));
            }
        }

        [Fact]
        public void CreateRoleRefusesCjkAndSpecialCharacters()
        {
            using (new Site())
            {
                Browser admin = Admin("ada");
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "GetCreateRoleWin"));
                // Role names with CJK characters or a special character are refused with their own
                // messages. An ASCII name passes. After GetMember runs again, the same name in
                // lower case is refused as existing, so the check ignores case.
                Assert.Contains("中文", admin.Call("Com_Member", "CreateRole", "编辑", "x"));
                Assert.Contains("特殊字符", admin.Call("Com_Member", "CreateRole", "a#b", "x"));
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "CreateRole", "Editor", "Editors"));
                admin.Call("Com_Member", "GetMember");
                Assert.Contains("已经存在", admin.Call("Com_Member", "CreateRole", "editor", "x"));
            }
        }

        [Fact]
        public void DeleteRoleIsRefusedWhileItHasMembers()
        {
            using (new Site())
            {
                Browser admin = Admin("ali");
                admin.Call("Com_Member", "CreateRole", "editor", "Editors");
                CreateUser(admin, "erin", "editor");
                // The delete window opens with an empty id list.
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "GetDeleteRoleWin", "editor", "[]"));
                // While a user holds the role, deleting it is refused. Once that user is deleted,
                // it goes through. The built-in Admin role is refused in every case.
                Assert.Contains("请先删除角色", admin.Call("Com_Member", "DeleteRole", "editor"));
                admin.Call("Com_Member", "DeleteUser", "editor", "[\"" + Id("erin") + "\"]");
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "DeleteRole", "editor"));
                Assert.Contains("不得删除", admin.Call("Com_Member", "DeleteRole", "Admin"));
            }
        }

        [Fact]
        public void RoleRightsAllowOrRefuseThroughThePermitProxy()
        {
            using (new Site())
            {
                Browser admin = Admin("amy");
                Site.SignUp("uma", "User");
                Browser uma = Site.SignIn("uma");
                // The User role starts with no member rights and is refused the page.
                Assert.Contains("没有权限", uma.Call("Com_Member", "GetMember"));
                string win = admin.Call("Com_Member", "GetModifyRoleRightsWin", "User");
                Assert.Contains("<b>会员管理</b>", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                // The window's HTML sits inside a JSON string, so each quote appears as \" there.
                // The regex matches it with \\\". Each checkbox id joins the plugin key and the
                // right name in lower case.
                Assert.Matches("<b>个人设置</b>: <input [^>]*id=\\\\\"com_personalsettings_rightsofpersonalsettings\\\\\"[^>]*>使用", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Matches("<b>后台向导</b>: <input [^>]*id=\\\\\"com_pageguide_browse\\\\\"[^>]*>浏览", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Matches("<b>系统设置</b>: <input [^>]*id=\\\\\"com_setting_com_setting_settingmanager_browse\\\\\"", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Matches("<b>SEO优化工具</b>: <input [^>]*id=\\\\\"com_seo_com_seo_browse\\\\\"", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Contains("文章大小上限:&nbsp;<input type=\\\"text\\\" id=\\\"com_article_article_articlesize\\\"", win.Replace("\\u003c", "<").Replace("\\u003e", ">"));
                Assert.Contains("com_member_browse", win);
                // ModifyRoleRights takes the checked boxes as form-encoded pairs. Granting only
                // com_member_browse opens the page, but GetCreateRoleWin still answers 2, a
                // refusal.
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "ModifyRoleRights", "User", "com_member_browse=on"));
                Assert.Contains("sortKey:'FristTime'", uma.Call("Com_Member", "GetMember"));
                Assert.Contains("\"IsSuccess\":2", uma.Call("Com_Member", "GetCreateRoleWin"));
                // The audit right (AuditUser) audits a user; the right to modify users does not.
                CreateUser(admin, "vic", "Guest");
                admin.Call("Com_Member", "ModifyRoleRights", "User", "com_member_browse=on&com_member_modify=on");
                // With the modify right but no audit right, AuditUser is refused. With the audit
                // right it passes, so each action checks its own right.
                Assert.Contains("\"IsSuccess\":2", uma.Call("Com_Member", "AuditUser", "Guest", "[\"" + Id("vic") + "\"]"));
                admin.Call("Com_Member", "ModifyRoleRights", "User", "com_member_browse=on&com_member_audit=on");
                Assert.Contains("\"IsSuccess\":1", uma.Call("Com_Member", "AuditUser", "Guest", "[\"" + Id("vic") + "\"]"));
                // An empty rights string clears all the role's rights, so the page is refused
                // again.
                admin.Call("Com_Member", "ModifyRoleRights", "User", "");
                Assert.Contains("没有权限", uma.Call("Com_Member", "GetMember"));
            }
        }

        [Fact]
        public void MoveChangesTheUsersRole()
        {
            using (new Site())
            {
                Browser admin = Admin("ann");
                Site.SignUp("gus", "Guest");
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "GetChangeRoleWin"));
                // Move takes the ids and a target path, here "All/User". The moved user then
                // appears on the User role's page.
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "Move", "[\"" + Id("gus") + "\"]", "All/User"));
                Assert.Matches("\"Title\":\"[^\"]*gus\"", admin.Call("Com_Member", "GetDataPaging", "0", "User", "0", "10", "FristTime", "false", "", ""));
            }
        }

        [Fact]
        public void ViewWinShowsTheUser()
        {
            using (new Site())
            {
                Browser admin = Admin("ava");
                CreateUser(admin, "vic", "Guest");
                string win = admin.Call("Com_Member", "GetViewWin", "", Id("vic"));
                Assert.Contains("用户（vic）信息", win);
                Assert.Contains("vic@example.test", win);
                Site.SignUp("val", "Guest");
                // The window works for users made either way: by CreateUser or by the user
                // plugin's registration.
                Assert.Contains("用户（val）信息", admin.Call("Com_Member", "GetViewWin", "", Id("val")));
            }
        }

        [Fact]
        public void CreatedUsersCanLogIn()
        {
            using (new Site())
            {
                Browser admin = Admin("axel");
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "GetCreateUserWin"));
                // A password that differs from its confirmation is refused. A name that differs
                // from an existing user only in case is refused as existing.
                Assert.Contains("不相同", admin.Call("Com_Member", "CreateUser", "cora", "cora@example.test", "secret1", "secret2", RoleId("Guest")));
                Assert.Contains("\"IsSuccess\":1", CreateUser(admin, "cora", "Guest"));
                Assert.Contains("\"IsSuccess\":1", CreateUser(admin, "carl", "User"));
                Assert.Contains("已经存在", CreateUser(admin, "Carl", "User"));
                Site.SignIn("cora");
                Site.SignIn("carl");
            }
        }

        [Fact]
        public void ForbiddenUserCannotLogIn()
        {
            using (new Site())
            {
                Browser admin = Admin("ayla");
                CreateUser(admin, "fay", "Guest");
                string ids = "[\"" + Id("fay") + "\"]";
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "ForbidUser", "Guest", ids));
                // A forbidden user's login returns an empty body instead of the user JSON.
                // Auditing the user lifts this, and Site.SignIn then asserts that the login
                // succeeds.
                Assert.Equal("", new Browser().Call("Com_User", "Login", "fay", "secret1"));
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "AuditUser", "Guest", ids));
                Site.SignIn("fay");
            }
        }

        [Fact]
        public void DeleteUserRemovesTheUser()
        {
            using (new Site())
            {
                Browser admin = Admin("alf");
                CreateUser(admin, "dora", "Guest");
                string ids = "[\"" + Id("dora") + "\"]";
                Assert.Contains("dora", admin.Call("Com_Member", "GetDeleteUserWin", "Guest", ids));
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Member", "DeleteUser", "Guest", ids));
                // After deletion no row has the name, so Id returns null.
                Assert.Null(Id("dora"));
            }
        }
    }
}
