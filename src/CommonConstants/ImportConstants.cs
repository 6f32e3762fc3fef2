/*
 * Defines import outcome codes and a limit named for import warnings.
 */
using System;

namespace Service.CommonConstants
{
    static public class ImportConstants
    {
        static public readonly Int32 IMPORT_WARNING_SETTING_MAX = 10;

        public enum ImportResult
        {
            /// <summary>
            /// Success codes run 0 to 4, failure codes 5 to 7, and IMPORT_RESULT_MAX at 8 follows
            /// the last real result.
            /// </summary>
            IMPORT_RESULT_SUCCEED = 0,
            IMPORT_RESULT_SUCCEED_MODEL_DIFF,
            IMPORT_RESULT_SUCCEED_VERSION_DIFF,
            IMPORT_RESULT_SUCCEED_OUT_OF_RANGE_VALUE,
            IMPORT_RESULT_SUCCEED_EXCLUD_COMMANDS,
            IMPORT_RESULT_FAILED,
            IMPORT_RESULT_FAILED_EXTENSION_ERROR,
            IMPORT_RESULT_FAILED_FORMAT_ERROR,
            IMPORT_RESULT_MAX
        }
    }
}
