/*
 * Lists the IDs of general event messages and converts each to and from its member name as text.
 * EnumToString and StringToEnum share one rule: a member named in both switches survives a round
 * trip through text, while a member with no case formats as an empty string, and any unmatched
 * text parses as ADD_ATTRIBUTES. The study conversion members are grouped between two marker
 * members so they keep a contiguous block of numbers.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Define IDs for general event messages.
    /// </summary>
    public static class EEventMessage
    {
        /// <summary>
        /// Members take implicit values in declaration order starting at 0, so ADD_ATTRIBUTES is 0,
        /// BEGIN_STUDY_CONVERSION_EVENTS is 27 and END_STUDY_CONVERSION_EVENTS is 35; inserting or
        /// moving a member changes the number of every member after it.
        /// </summary>
        public enum Enum
        {
            ADD_ATTRIBUTES,
            ADD_LEVELS,
            DELETE_ATTRIBUTES,
            DELETE_LEVELS,
            MOVE_ATTRIBUTES_DOWN,
            MOVE_ATTRIBUTES_UP,
            MOVE_LEVELS_DOWN,
            MOVE_LEVELS_UP,
            APRIORI_ATTRIBUTES,
            /// <summary>
            /// NEW_STUDY has no case in either conversion method, so it formats as an empty string
            /// and the text "NEW_STUDY" parses to ADD_ATTRIBUTES.
            /// </summary>
            NEW_STUDY,
            NEW_STUDY_NAME,
            NEW_QUESTION,
            RENAME_QUESTION,
            DELETE_QUESTIONS,
            NEW_LIST,
            RENAME_LIST,
            DELETE_LISTS,
            ADD_LIST_ITEMS,
            DELETE_LIST_ITEMS,
            MOVE_LIST_ITEMS_DOWN,
            MOVE_LIST_ITEMS_UP,
            CHANGE_LIST_ITEM_EXCLUSIVE,
            CHANGE_PARENT_LIST,
            /// <summary>
            /// UPDATED_LICENSE_INFO is likewise absent from both switches and does not survive a
            /// round trip through text.
            /// </summary>
            UPDATED_LICENSE_INFO,
            NEW_QUOTA_CELL,
            RENAME_QUOTA_CELL,
            DELETE_QUOTA_CELLS,

            // NOTE: study conversion events should aways be bounded with BEGIN_STUDY_CONVERSION_EVENTS and END_STUDY_CONVERSION_EVENTS.
            BEGIN_STUDY_CONVERSION_EVENTS,
            /// <summary>
            /// The conversion members run from 28 to 34, strictly between the two markers, so a new
            /// conversion event has to be declared above END_STUDY_CONVERSION_EVENTS to stay inside
            /// that range.
            /// </summary>
            NEW_RESERVED_NAME_START,
            RENAME_PASSWORD_TO_START,
            CONVERT_PWD_FIELDS_BEFORE_6_2_0,
            CONVERT_QUOTA_MANAGER,
            CONVERT_QUOTA_NAME,
            CONVERT_CUSTOM_JAVASCRIPT_VERIFY,
            CONVERT_PWD_FIELDS,
            END_STUDY_CONVERSION_EVENTS,

            /// <summary>
            /// MAXDIFF_NUMBER_OF_ITEMS sits after the conversion block, at 36, and has no case in
            /// either method, so it too formats as an empty string.
            /// </summary>
            MAXDIFF_NUMBER_OF_ITEMS
        }

        /// <summary>
        /// Returns the member's own name; a value with no case, such as NEW_STUDY or an integer
        /// cast to this type with no matching member, gives an empty string.
        /// </summary>
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.ADD_ATTRIBUTES: return "ADD_ATTRIBUTES";
                case Enum.ADD_LEVELS: return "ADD_LEVELS";
                case Enum.DELETE_ATTRIBUTES: return "DELETE_ATTRIBUTES";
                case Enum.DELETE_LEVELS: return "DELETE_LEVELS";
                case Enum.MOVE_ATTRIBUTES_DOWN: return "MOVE_ATTRIBUTES_DOWN";
                case Enum.MOVE_ATTRIBUTES_UP: return "MOVE_ATTRIBUTES_UP";
                case Enum.MOVE_LEVELS_DOWN: return "MOVE_LEVELS_DOWN";
                case Enum.MOVE_LEVELS_UP: return "MOVE_LEVELS_UP";
                case Enum.APRIORI_ATTRIBUTES: return "APRIORI_ATTRIBUTES";
                case Enum.NEW_STUDY_NAME: return "NEW_STUDY_NAME";
                case Enum.NEW_QUESTION: return "NEW_QUESTION";
                case Enum.RENAME_QUESTION: return "RENAME_QUESTION";
                case Enum.DELETE_QUESTIONS: return "DELETE_QUESTIONS";
                case Enum.NEW_LIST: return "NEW_LIST";
                case Enum.RENAME_LIST: return "RENAME_LIST";
                case Enum.DELETE_LISTS: return "DELETE_LISTS";
                case Enum.ADD_LIST_ITEMS: return "ADD_LIST_ITEMS";
                case Enum.DELETE_LIST_ITEMS: return "DELETE_LIST_ITEMS";
                case Enum.MOVE_LIST_ITEMS_DOWN: return "MOVE_LIST_ITEMS_DOWN";
                case Enum.MOVE_LIST_ITEMS_UP: return "MOVE_LIST_ITEMS_UP";
                case Enum.CHANGE_LIST_ITEM_EXCLUSIVE: return "CHANGE_LIST_ITEM_EXCLUSIVE";
                case Enum.CHANGE_PARENT_LIST: return "CHANGE_PARENT_LIST";
                case Enum.NEW_QUOTA_CELL: return "NEW_QUOTA_CELL";
                case Enum.RENAME_QUOTA_CELL: return "RENAME_QUOTA_CELL";
                case Enum.DELETE_QUOTA_CELLS: return "DELETE_QUOTA_CELLS";
                case Enum.BEGIN_STUDY_CONVERSION_EVENTS: return "BEGIN_STUDY_CONVERSION_EVENTS";
                case Enum.NEW_RESERVED_NAME_START: return "NEW_RESERVED_NAME_START";
                case Enum.RENAME_PASSWORD_TO_START: return "RENAME_PASSWORD_TO_START";
                case Enum.CONVERT_PWD_FIELDS_BEFORE_6_2_0: return "CONVERT_PWD_FIELDS_BEFORE_6_2_0";
                case Enum.CONVERT_QUOTA_MANAGER: return "CONVERT_QUOTA_MANAGER";
                case Enum.CONVERT_QUOTA_NAME: return "CONVERT_QUOTA_NAME";
                case Enum.CONVERT_CUSTOM_JAVASCRIPT_VERIFY: return "CONVERT_CUSTOM_JAVASCRIPT_VERIFY";
                case Enum.END_STUDY_CONVERSION_EVENTS: return "END_STUDY_CONVERSION_EVENTS";
                // Case labels may appear in any order, so END_STUDY_CONVERSION_EVENTS being listed
                // before CONVERT_PWD_FIELDS does not affect the result.
                case Enum.CONVERT_PWD_FIELDS: return "CONVERT_PWD_FIELDS";
                default: return "";
            }
        }

        /// <summary>
        /// Upper-cases the input and matches it against member names, so "rename_list" yields
        /// RENAME_LIST; a null string throws when ToUpper is called.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "ADD_ATTRIBUTES": return Enum.ADD_ATTRIBUTES;
                case "ADD_LEVELS": return Enum.ADD_LEVELS;
                case "DELETE_ATTRIBUTES": return Enum.DELETE_ATTRIBUTES;
                case "DELETE_LEVELS": return Enum.DELETE_LEVELS;
                case "MOVE_ATTRIBUTES_DOWN": return Enum.MOVE_ATTRIBUTES_DOWN;
                case "MOVE_ATTRIBUTES_UP": return Enum.MOVE_ATTRIBUTES_UP;
                case "MOVE_LEVELS_DOWN": return Enum.MOVE_LEVELS_DOWN;
                case "MOVE_LEVELS_UP": return Enum.MOVE_LEVELS_UP;
                case "APRIORI_ATTRIBUTES": return Enum.APRIORI_ATTRIBUTES;
                case "NEW_STUDY_NAME": return Enum.NEW_STUDY_NAME;
                case "NEW_QUESTION": return Enum.NEW_QUESTION;
                case "RENAME_QUESTION": return Enum.RENAME_QUESTION;
                case "DELETE_QUESTIONS": return Enum.DELETE_QUESTIONS;
                case "NEW_LIST": return Enum.NEW_LIST;
                case "RENAME_LIST": return Enum.RENAME_LIST;
                case "DELETE_LISTS": return Enum.DELETE_LISTS;
                case "ADD_LIST_ITEMS": return Enum.ADD_LIST_ITEMS;
                case "DELETE_LIST_ITEMS": return Enum.DELETE_LIST_ITEMS;
                case "MOVE_LIST_ITEMS_DOWN": return Enum.MOVE_LIST_ITEMS_DOWN;
                case "MOVE_LIST_ITEMS_UP": return Enum.MOVE_LIST_ITEMS_UP;
                case "CHANGE_LIST_ITEM_EXCLUSIVE": return Enum.CHANGE_LIST_ITEM_EXCLUSIVE;
                case "CHANGE_PARENT_LIST": return Enum.CHANGE_PARENT_LIST;
                case "NEW_QUOTA_CELL": return Enum.NEW_QUOTA_CELL;
                case "RENAME_QUOTA_CELL": return Enum.RENAME_QUOTA_CELL;
                case "DELETE_QUOTA_CELLS": return Enum.DELETE_QUOTA_CELLS;
                case "BEGIN_STUDY_CONVERSION_EVENTS": return Enum.BEGIN_STUDY_CONVERSION_EVENTS;
                case "NEW_RESERVED_NAME_START": return Enum.NEW_RESERVED_NAME_START;
                case "RENAME_PASSWORD_TO_START": return Enum.RENAME_PASSWORD_TO_START;
                case "CONVERT_PWD_FIELDS_BEFORE_6_2_0": return Enum.CONVERT_PWD_FIELDS_BEFORE_6_2_0;
                case "CONVERT_QUOTA_MANAGER": return Enum.CONVERT_QUOTA_MANAGER;
                case "CONVERT_QUOTA_NAME": return Enum.CONVERT_QUOTA_NAME;
                case "CONVERT_CUSTOM_JAVASCRIPT_VERIFY": return Enum.CONVERT_CUSTOM_JAVASCRIPT_VERIFY;
                case "END_STUDY_CONVERSION_EVENTS": return Enum.END_STUDY_CONVERSION_EVENTS;
                case "CONVERT_PWD_FIELDS": return Enum.CONVERT_PWD_FIELDS;
                // Unrecognised text, including the empty string that EnumToString produces for
                // members it lacks, maps to ADD_ATTRIBUTES, so a failed parse cannot be told apart
                // from a real ADD_ATTRIBUTES.
                default: return Enum.ADD_ATTRIBUTES;
            }
        }
    }
}
