/*
 * Describes firmware update progress for display: a status enum, a result enum and a table that
 * gives each status its two message texts, bar style, bar color and a done flag. Messages come
 * from StatusMessage and colors from CommonParams. Entries of FwupStatusArray follow the
 * FwupStatus order, so the element at a status's integer value describes that status, from
 * UNDEFINED at 0 to ERROR_STAT at 9.
 */
using System.Windows.Media;

namespace Service.CommonConstants
{
    public static class FwupConstants
    {
        // Progress value to know error received
        static public readonly int FWUP_PROG_ERROR = (-1);
        /// <summary>
        /// Progress is a percentage ending at 100; the -1 above lies outside 0 to 100, so it cannot
        /// be mistaken for real progress.
        /// </summary>
        static public readonly int FWUP_DONE_PERCENTAGE = 100;

        // Status
        public enum FwupStatus
        {
            FWUP_STATUS_UNDEFINED = 0,
            FWUP_STATUS_PREUPLOAD,      // start upload
            FWUP_STATUS_UPLOAD,         // uploading
            FWUP_STATUS_PREUPDATE,      // start update
            FWUP_STATUS_UPDATE,         // updating
            FWUP_STATUS_FINISH_SUCCEED, // succeed
            FWUP_STATUS_FINISH_FAILED,  // failed
            FWUP_STATUS_FINISH_SKIPPED, // skipped
            FWUP_STATUS_ERROR_PROG,     // invalid progress
            FWUP_STATUS_ERROR_STAT,     // invalid status
            /// <summary>
            /// FWUP_STATUS_MAX is 10 and has no entry in FwupStatusArray, so it can bound status
            /// values but cannot be used as an index there.
            /// </summary>
            FWUP_STATUS_MAX             // maximum value
        }

        // Result
        public enum FwupResult
        {
            /// <summary>
            /// Starts at 0, so a default FwupResult is SUCCEED.
            /// </summary>
            FWUP_RESULT_SUCCEED = 0,
            FWUP_RESULT_FAILED,
            FWUP_RESULT_SKIPPED
        }

        // Param
        public struct FwupParam
        {
            public FwupStatus Status;
            public string Text1;
            public string Text2;
            /// <summary>
            /// True shows a bar with no percentage; the table sets it for UNDEFINED and the two PRE
            /// statuses, and false for the upload, update, finish and error statuses.
            /// </summary>
            public bool BarIndetermine;
            public Color BarColor;
            /// <summary>
            /// True in the table for UNDEFINED, the three finish statuses and the two error
            /// statuses; false for the upload and update stages and their PRE steps.
            /// </summary>
            public bool FwupDone;

            /// <summary>
            /// Takes every field, so each table row sets all six values in declaration order.
            /// </summary>
            public FwupParam(FwupStatus status, string text1, string text2, bool indetermine, Color barColor, bool fwupDone)
            {
                Status = status;
                Text1 = text1;
                Text2 = text2;
                BarIndetermine = indetermine;
                BarColor = barColor;
                FwupDone = fwupDone;
            }
        }

        // Params for status
        public static readonly FwupParam[] FwupStatusArray = new FwupParam[]{   new FwupParam(FwupStatus.FWUP_STATUS_UNDEFINED,           ""                            , ""                        , true  , CommonParams.COLOR_GREEN  , true),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_PREUPLOAD,         StatusMessage.FWUP_TEXT1_PREUPLOAD  , StatusMessage.FWUP_TEXT2_DISCONNECT   , true  , CommonParams.COLOR_GREEN  , false),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_UPLOAD,            StatusMessage.FWUP_TEXT1_UPLOAD     , StatusMessage.FWUP_TEXT2_DISCONNECT   , false , CommonParams.COLOR_GREEN  , false),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_PREUPDATE,         StatusMessage.FWUP_TEXT1_PREUPDATE  , StatusMessage.FWUP_TEXT2_TURNOFF      , true  , CommonParams.COLOR_GREEN  , false),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_UPDATE,            StatusMessage.FWUP_TEXT1_UPDATE     , StatusMessage.FWUP_TEXT2_TURNOFF      , false , CommonParams.COLOR_GREEN  , false),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_FINISH_SUCCEED,    StatusMessage.FWUP_TEXT1_UPDATE     , StatusMessage.FWUP_TEXT2_SUCCEED      , false , CommonParams.COLOR_GREEN  , true),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_FINISH_FAILED,     StatusMessage.FWUP_TEXT1_UPDATE     , StatusMessage.FWUP_TEXT2_FAILED       , false , CommonParams.COLOR_RED    , true),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_FINISH_SKIPPED,    StatusMessage.FWUP_TEXT1_UPDATE     , StatusMessage.FWUP_TEXT2_SKIPPED      , false , CommonParams.COLOR_GREEN  , true),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_ERROR_PROG,        StatusMessage.FWUP_TEXT1_ERROR      , StatusMessage.FWUP_TEXT2_INVALID_PROGRESS, false, CommonParams.COLOR_RED    , true),
                                                                                new FwupParam(FwupStatus.FWUP_STATUS_ERROR_STAT,        StatusMessage.FWUP_TEXT1_ERROR      , StatusMessage.FWUP_TEXT2_INVALID_STATUS, false , CommonParams.COLOR_RED    , true) };
    }
}
