/*
 * Builds the member component's display strings as key/text pairs in a Simplified Chinese list and
 * a US English list, then publishes one of them through a static list that every Lang instance
 * reads. The constructor that takes a language code fills both lists on the instance and points
 * the shared list at the chosen one, so the most recently constructed Lang decides what all
 * instances return. The parameterless constructor leaves the shared list as it was, which is empty
 * until a coded constructor has run.
 */
using System;
using Any.Engine;
using Any.Helper;

namespace Com_Member
{
    /// <summary>
    /// 会员管理 语言节点
    /// </summary>
    internal class Lang
    {
        /// <summary>
        /// 节点列表
        /// </summary>
        private static LangList _NodeList = new LangList();

        /// <summary>
        /// 节点列表
        /// </summary>
        public LangList NodeList
        {
            // Reads the static field rather than per-instance state, so two Lang objects built
            // with different codes both return whichever list was assigned last.
            get { return Lang._NodeList; }
        }

        #region "语言列表"
        /// <summary>
        /// 简体中文 语言列表
        /// </summary>
        private LangList _ZH_CN = new LangList();
        /// <summary>
        /// 美式英文 语言列表
        /// </summary>
        private LangList _EN_US = new LangList();

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public Lang()
        {
        }

        /// <summary>
        /// 构造函数（根据指定的语言类型初始相对的语言节点列表）
        /// </summary>
        /// <param name="lang">语言类型</param>
        public Lang(String lang)
        {
            // Any exception from filling or choosing a list is rethrown as a plain Exception. This
            // includes the null reference raised when lang is null. The new exception's message
            // carries the original message after a prefix, and the inner exception object is not
            // attached.
            try
            {
                #region "简体中文"
                //--通用
                _ZH_CN.Add(new LangNode(false, "Browse", "浏览"));
                // Both lists receive the same keys in the same order, so switching language
                // changes only the text, not which keys exist.
                _ZH_CN.Add(new LangNode(false, "CreateRole", "创建角色"));
                _ZH_CN.Add(new LangNode(false, "ModifyRole", "修改角色"));
                _ZH_CN.Add(new LangNode(false, "Create", "创建"));
                _ZH_CN.Add(new LangNode(false, "Audit", "审核"));
                _ZH_CN.Add(new LangNode(false, "Modify", "修改"));
                _ZH_CN.Add(new LangNode(false, "Delete", "删除"));
                //--组件
                _ZH_CN.Add(new LangNode(false, "Com_Member", "会员管理"));
                //--组件特有
                _ZH_CN.Add(new LangNode(false, "All", "所有"));
                _ZH_CN.Add(new LangNode(false, "ID", "ID"));
                _ZH_CN.Add(new LangNode(false, "Name", "名称"));
                _ZH_CN.Add(new LangNode(false, "Manager", "负责人"));
                // Keys are matched as spelled here, so a lookup must use FristIp and FristTime
                // exactly as they stand.
                _ZH_CN.Add(new LangNode(false, "FristIp", "注册IP"));
                _ZH_CN.Add(new LangNode(false, "FristTime", "注册时间"));
                _ZH_CN.Add(new LangNode(false, "LastIp", "登录IP"));
                _ZH_CN.Add(new LangNode(false, "LastTime", "登录时间"));
                _ZH_CN.Add(new LangNode(false, "DeleteRole", "删除角色"));
                _ZH_CN.Add(new LangNode(false, "ChangeRole", "更换角色"));
                _ZH_CN.Add(new LangNode(false, "CreateUser", "创建用户"));
                _ZH_CN.Add(new LangNode(false, "AuditUser", "审核用户"));
                _ZH_CN.Add(new LangNode(false, "ForbidUser", "禁止用户"));
                _ZH_CN.Add(new LangNode(false, "DeleteUser", "删除用户"));
                _ZH_CN.Add(new LangNode(false, "Forbid", "禁止"));
                _ZH_CN.Add(new LangNode(false, "OK", "确定"));
                _ZH_CN.Add(new LangNode(false, "Cancel", "关闭"));
                // The Chinese confirmation texts hold a {0} slot for String.Format-style
                // insertion, while the English texts for the same keys carry no slot, so a
                // formatted value does not appear in English.
                _ZH_CN.Add(new LangNode(false, "ConfirmDeleteRole", "确认要删除选中角色（{0}）？"));
                _ZH_CN.Add(new LangNode(false, "ConfirmDeleteUser", "确认要删除选中用户（{0}）？"));
                _ZH_CN.Add(new LangNode(false, "RoleId", "角色ID"));
                _ZH_CN.Add(new LangNode(false, "RoleDesc", "角色描述"));
                #endregion

                #region "美式英文"
                //--通用
                _EN_US.Add(new LangNode(false, "Browse", "Browse"));
                _EN_US.Add(new LangNode(false, "CreateRole", "CreateRole"));
                _EN_US.Add(new LangNode(false, "ModifyRole", "ModifyRole"));
                _EN_US.Add(new LangNode(false, "Create", "Create"));
                _EN_US.Add(new LangNode(false, "Audit", "Audit"));
                _EN_US.Add(new LangNode(false, "Modify", "Modify"));
                _EN_US.Add(new LangNode(false, "Delete", "Delete"));
                //--组件
                _EN_US.Add(new LangNode(false, "Com_Member", "Member"));
                //--组件特有
                _EN_US.Add(new LangNode(false, "All", "All"));
                _EN_US.Add(new LangNode(false, "ID", "ID"));
                _EN_US.Add(new LangNode(false, "Name", "Name"));
                _EN_US.Add(new LangNode(false, "Manager", "Manager"));
                _EN_US.Add(new LangNode(false, "FristIp", "FristIp"));
                _EN_US.Add(new LangNode(false, "FristTime", "FristTime"));
                _EN_US.Add(new LangNode(false, "LastIp", "LastIp"));
                _EN_US.Add(new LangNode(false, "LastTime", "LastTime"));
                _EN_US.Add(new LangNode(false, "DeleteRole", "DeleteRole"));
                _EN_US.Add(new LangNode(false, "ChangeRole", "ChangeRole"));
                _EN_US.Add(new LangNode(false, "CreateUser", "CreateUser"));
                _EN_US.Add(new LangNode(false, "AuditUser", "AuditUser"));
                _EN_US.Add(new LangNode(false, "ForbidUser", "ForbidUser"));
                _EN_US.Add(new LangNode(false, "DeleteUser", "DeleteUser"));
                _EN_US.Add(new LangNode(false, "Forbid", "Forbid"));
                _EN_US.Add(new LangNode(false, "OK", "OK"));
                _EN_US.Add(new LangNode(false, "Cancel", "Cancel"));
                _EN_US.Add(new LangNode(false, "ConfirmDeleteRole", "ConfirmDeleteRole？"));
                _EN_US.Add(new LangNode(false, "ConfirmDeleteUser", "ConfirmDeleteUser？"));
                _EN_US.Add(new LangNode(false, "RoleId", "RoleId"));
                _EN_US.Add(new LangNode(false, "RoleDesc", "RoleDesc"));
                #endregion

                #region "初始节点"
                // The code is upper-cased before matching, so "en-us" becomes "EN-US" and selects
                // the English list, while a code such as "en-GB" matches no case and falls to the
                // default branch.
                switch (lang.ToUpper())
                {
                    case "ZH-CN":
                        // The instance's list reference is assigned, not copied, so the shared
                        // static field keeps the very list this instance built.
                        _NodeList = _ZH_CN;
                        break;
                    case "EN-US":
                        _NodeList = _EN_US;
                        break;
                    // Unrecognised codes fall back to Simplified Chinese rather than raising an
                    // error.
                    default:
                        _NodeList = _ZH_CN;
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("语言配置时出错 <= {0}", ex.Message));
            }
        }
    }
}
