/*
 * Keeps six string lists, each read and replaced through a get/set pair, with defaults built in
 * the constructor; three of them take their entries from StringTable.StringLookup by numeric key.
 * Getters return the stored list object itself and setters store the caller's list, so changes
 * made through either side show up in the registry. AddMessage works on the bookmarks list and
 * adds a string only when it is absent.
 */
using System;
using System.Collections.Generic;
namespace ListRegistry
{
    internal class ListRegistry2
    {
        private List<string> aliases;
        private List<string> bookmarks;
        private List<string> roles;
        private List<string> permissions;
        private List<string> recipients;
        private List<string> ignoredUsers;

        /// <summary>
        /// Returns the aliases field, which starts with two fixed strings.
        /// </summary>
        public List<string> GetHeaderTexts()
        {
            return aliases;
        }

        /// <summary>
        /// Stores the given reference as is, so a null here makes GetHeaderTexts return null.
        /// </summary>
        public void SetAliases(List<string> value)
        {
            aliases = value;
        }

        public List<string> GetBookmarks()
        {
            return bookmarks;
        }

        public void SetBookmarks(List<string> value)
        {
            bookmarks = value;
        }

        public List<string> GetReinforcementTexts()
        {
            return roles;
        }

        public void SetRoles(List<string> value)
        {
            roles = value;
        }

        public List<string> GetStirrupTexts()
        {
            return permissions;
        }

        public void SetPermissions(List<string> value)
        {
            permissions = value;
        }

        public List<string> GetRecipients()
        {
            return recipients;
        }

        public void SetRecipients(List<string> value)
        {
            recipients = value;
        }

        public List<string> GetIgnoredUsers()
        {
            return ignoredUsers;
        }

        public void SetIgnoredUsers(List<string> value)
        {
            ignoredUsers = value;
        }

        public ListRegistry2()
        {
            aliases = new List<string>()
            {
                "oldCHModeling",
                "FeedBack"
            };

            // Starts empty, so the first AddMessage call always adds.
            bookmarks = new List<string>()
            {
            };

            // Entries are looked up once, when an instance is built.
            roles = new List<string>()
            {
                StringTable.StringLookup.GetString(14758),
                StringTable.StringLookup.GetString(14774),
                StringTable.StringLookup.GetString(14788)
            };

            permissions = new List<string>()
            {
                StringTable.StringLookup.GetString(14808),
                StringTable.StringLookup.GetString(14824),
                StringTable.StringLookup.GetString(14842)
            };

            // Both entries come from the same key, so this list starts with two equal strings.
            recipients = new List<string>()
            {
                StringTable.StringLookup.GetString(14858),
                StringTable.StringLookup.GetString(14858)
            };

            ignoredUsers = new List<string>()
            {
                StringTable.StringLookup.GetString(14858),
                StringTable.StringLookup.GetString(14858)
            };
        }

        /// <summary>
        /// Contains compares case-sensitively and ordinally, so "a" and "A" are both kept; if
        /// SetBookmarks stored null, the Contains call throws.
        /// </summary>
        public void AddMessage(string str)
        {
            if (!GetBookmarks().Contains(str))
            {
                GetBookmarks().Add(str);
            }
        }
    }
}
