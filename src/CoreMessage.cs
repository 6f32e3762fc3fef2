/*
 * Holds one command name with its list of string values; the category is looked up once from
 * CommandDictionary at construction, and the type stays undefined until setType is called. Values
 * are read back either as one quoted, escaped string through getValue or as flags and numbers
 * through Utility converters, and reads past the end of the list return false or 0. Each
 * constructor also sets the calling thread's culture to en-US, which changes how any later
 * culture-dependent formatting on that thread behaves, getStringFromDouble included.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using Service.CommonConstants;

namespace Service
{
    public class CoreMessage
    {
        private readonly string mCommand;
        /// <summary>
        /// Starts as an empty list; only the list-taking constructor replaces it with the caller's
        /// list.
        /// </summary>
        private readonly List<string> mValue = new List<string>();
        /// <summary>
        /// The only mutable field, changed through setType after construction.
        /// </summary>
        private CommandType mType;
        private readonly CommandCategory mCategory;

        public CoreMessage(string command)
        {
            mCommand = command;
            mType = CommandType.CMD_TYPE_UNDEFINED;
            mCategory = CommandDictionary.getCategory(command);
            // Changes culture for the whole calling thread, not just this object, so every later
            // formatting or parsing on that thread uses en-US rules.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }
        public CoreMessage(string command, string value)
        {
            mCommand = command;
            mValue.Add(value);
            mType = CommandType.CMD_TYPE_UNDEFINED;
            mCategory = CommandDictionary.getCategory(command);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        public CoreMessage(string command, List<string> value)
        {
            mCommand = command;
            // Stores the caller's list by reference, so later changes made through either
            // reference show up in both.
            mValue = value;
            mType = CommandType.CMD_TYPE_UNDEFINED;
            mCategory = CommandDictionary.getCategory(command);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        public string getCommand()
        {
            return mCommand;
        }

        /// <summary>
        /// Wraps each value in double quotes and separates them with spaces: values a"b and c\ give
        /// "a\"b" "c\\".
        /// </summary>
        public string getValue()
        {
            string value = "";
            for (int index = 0; index < mValue.Count; index++)
            {
                if (null == mValue[index])
                {
                    // Values after the first null entry are left out of the result.
                    break;
                }
                // Backslashes must be escaped before quotes; the other way round, the backslash
                // added in front of each quote would be doubled again.
                value += "\"" + mValue[index].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                if (index != mValue.Count - 1)
                {
                    value += " ";
                }
            }
            return value;
        }

        public List<string> getValueList()
        {
            return mValue;
        }

        public bool getValueBoolean()
        {
            // An empty list returns false without calling Utility.StrToBool.
            if (0 == mValue.Count)
            {
                return false;
            }
            return Utility.StrToBool(mValue[0]);
        }

        public bool getValueBoolean(int index)
        {
            // An index at or past the end of the list returns false instead of throwing.
            if(index >= mValue.Count)
            {
                return false;
            }
            return Utility.StrToBool(mValue[index]);
        }

        public double getValueDouble()
        {
            if (0 == mValue.Count)
            {
                return 0;
            }
            return Utility.StrToDouble(mValue[0]);
        }

        public double getValueDouble(int index)
        {
            // An index at or past the end of the list returns 0.
            if (index >= mValue.Count)
            {
                return 0;
            }
            return Utility.StrToDouble(mValue[index]);
        }

        public int getValueInt()
        {
            if (0 == mValue.Count)
            {
                return 0;
            }
            return Utility.StrToInt(mValue[0]);
        }

        public int getValueInt(int index)
        {
            if (index >= mValue.Count)
            {
                return 0;
            }
            return Utility.StrToInt(mValue[index]);
        }

        public void setType(CommandType type)
        {
            mType = type;
        }

        public CommandType getType()
        {
            return mType;
        }

        public CommandCategory getCategory()
        {
            return mCategory;
        }

        public static string getStringFromBool(bool val)
        {
            // Encodes true as "1" and false as "0".
            return val ? "1" : "0";
        }

        public static string getStringFromDouble(double val)
        {
            // Uses the current thread culture, so after a CoreMessage constructor has run on this
            // thread, 1.5 formats as "1.5".
            return val.ToString();
        }

        public static string getStringFromInt(int val)
        {
            return val.ToString();
        }
    }
}
