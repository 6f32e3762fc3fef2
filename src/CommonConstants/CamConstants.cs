/*
 * Translates camera control identifiers from the user interface into command keys in two steps:
 * getObject turns a control name string into a CamObject value, and getCommand turns that value
 * into a CamCommand key. Both lookups fall back rather than throw, returning CAM_OBJECT_UNDEFINED
 * or an empty string, so callers can test the result instead of catching exceptions.
 * CamChangedParam carries one changed control and its value as a pair. For example, "sliderZoom"
 * maps to CAM_OBJECT_SLIDER_ZOOM and then to "camera-zoom".
 */
using System.Collections.Generic;

namespace Service.CommonConstants
{
    static public class CamConstants
    {
        public enum CamObject
        {
            /// <summary>
            /// Zero is the undefined marker, so a default CamObject or a default CamChangedParam
            /// reads as undefined; the other members take 1 upward in declaration order.
            /// </summary>
            CAM_OBJECT_UNDEFINED = 0,
            CAM_OBJECT_SLIDER_PAN,
            CAM_OBJECT_SLIDER_TILT,
            CAM_OBJECT_SLIDER_ZOOM,
            CAM_OBJECT_SLIDER_BRIGHTNESS,
            CAM_OBJECT_SLIDER_CONTRAST,
            CAM_OBJECT_SLIDER_SATURATION,
            CAM_OBJECT_SLIDER_SHARPNESS,
            CAM_OBJECT_SLIDER_WHITE_BALANCE,
            CAM_OBJECT_CHECKBOX_WHITE_BALANCE,
            CAM_OBJECT_SLIDER_GAIN,
            CAM_OBJECT_SLIDER_EXPOSURE,
            CAM_OBJECT_CHECKBOX_EXPOSURE,
            CAM_OBJECT_CHECKBOX_BACKLIGHT,
            CAM_OBJECT_COMBOBOX_ANTIFLICKER,
            CAM_OBJECT_CHECKBOX_SMART_FRAMING,
            CAM_OBJECT_COMBOBOX_SMARTFRAMING_MODE,
            CAM_OBJECT_SLIDER_SMARTFRAMING_MAXDIST,
            CAM_OBJECT_SLIDER_SMARTFRAMING_ANGLE
        }

        /// <summary>
        /// Being a struct, a copy passed by value keeps its own obj and val, so set must be called
        /// on the same instance that is later read with get.
        /// </summary>
        public struct CamChangedParam
        {
            CamObject obj;  // object name
            string val;     // value

            public void set(CamObject obj, string val)
            {
                this.obj = obj;
                this.val = val;
            }

            public void get(out CamObject camObject, out string val)
            {
                camObject = this.obj;
                val = this.val;
            }
        }

        /// <summary>
        /// Keyed by control name with the default ordinal, case-sensitive comparer, so "sliderzoom"
        /// does not match; it lists every CamObject member except the undefined one.
        /// </summary>
        static private readonly Dictionary<string, CamObject> CamObjectDict = new Dictionary<string, CamObject>()
        {
            {"sliderPan",                       CamObject.CAM_OBJECT_SLIDER_PAN              },
            {"sliderTilt",                      CamObject.CAM_OBJECT_SLIDER_TILT             },
            {"sliderZoom",                      CamObject.CAM_OBJECT_SLIDER_ZOOM             },
            {"sliderBrightness",                CamObject.CAM_OBJECT_SLIDER_BRIGHTNESS       },
            {"sliderContrast",                  CamObject.CAM_OBJECT_SLIDER_CONTRAST         },
            {"sliderSaturation",                CamObject.CAM_OBJECT_SLIDER_SATURATION       },
            {"sliderSharpness",                 CamObject.CAM_OBJECT_SLIDER_SHARPNESS        },
            {"sliderWhiteBalance",              CamObject.CAM_OBJECT_SLIDER_WHITE_BALANCE    },
            {"checkboxAutoWhiteBalance",        CamObject.CAM_OBJECT_CHECKBOX_WHITE_BALANCE  },
            {"sliderGain",                      CamObject.CAM_OBJECT_SLIDER_GAIN             },
            {"sliderExposure",                  CamObject.CAM_OBJECT_SLIDER_EXPOSURE         },
            {"checkboxAutoExposure",            CamObject.CAM_OBJECT_CHECKBOX_EXPOSURE       },
            {"checkboxBacklight",               CamObject.CAM_OBJECT_CHECKBOX_BACKLIGHT      },
            {"comboboxAntiFlicker",             CamObject.CAM_OBJECT_COMBOBOX_ANTIFLICKER    },
            {"checkboxEnableSmartFraming",      CamObject.CAM_OBJECT_CHECKBOX_SMART_FRAMING  },
            {"comboboxSmartFramingMode",        CamObject.CAM_OBJECT_COMBOBOX_SMARTFRAMING_MODE           },
            {"sliderSmartFramingMaxDistance",   CamObject.CAM_OBJECT_SLIDER_SMARTFRAMING_MAXDIST},
            {"sliderSmartFramingAngle",         CamObject.CAM_OBJECT_SLIDER_SMARTFRAMING_ANGLE }
        };

        /// <summary>
        /// Covers the same members as CamObjectDict, so any object getObject returns other than
        /// undefined has a command here.
        /// </summary>
        static private readonly Dictionary<CamObject, string> CamCommandDict = new Dictionary<CamObject, string>()
        {
            { CamObject.CAM_OBJECT_SLIDER_PAN,               CamCommand.PAN                  },
            { CamObject.CAM_OBJECT_SLIDER_TILT,              CamCommand.TILT                 },
            { CamObject.CAM_OBJECT_SLIDER_ZOOM,              CamCommand.ZOOM                 },
            { CamObject.CAM_OBJECT_SLIDER_BRIGHTNESS,        CamCommand.BRIGHTNESS           },
            { CamObject.CAM_OBJECT_SLIDER_CONTRAST,          CamCommand.CONTRAST             },
            { CamObject.CAM_OBJECT_SLIDER_SATURATION,        CamCommand.SATURATION           },
            { CamObject.CAM_OBJECT_SLIDER_SHARPNESS,         CamCommand.SHARPNESS            },
            { CamObject.CAM_OBJECT_SLIDER_WHITE_BALANCE,     CamCommand.WHITE_BALANCE        },
            { CamObject.CAM_OBJECT_CHECKBOX_WHITE_BALANCE,   CamCommand.WHITE_BALANCE_AUTO   },
            { CamObject.CAM_OBJECT_SLIDER_GAIN,              CamCommand.GAIN                 },
            { CamObject.CAM_OBJECT_SLIDER_EXPOSURE,          CamCommand.EXPOSURE             },
            { CamObject.CAM_OBJECT_CHECKBOX_EXPOSURE,        CamCommand.EXPOSURE_AUTO        },
            { CamObject.CAM_OBJECT_CHECKBOX_BACKLIGHT,       CamCommand.BACKLIGHT            },
            { CamObject.CAM_OBJECT_COMBOBOX_ANTIFLICKER,     CamCommand.ANTI_FLICKER         },
            { CamObject.CAM_OBJECT_CHECKBOX_SMART_FRAMING,   CamCommand.ENABLE_SMART_FRAMING },
            { CamObject.CAM_OBJECT_COMBOBOX_SMARTFRAMING_MODE,       CamCommand.SMARTFRAMING_MODE      },
            { CamObject.CAM_OBJECT_SLIDER_SMARTFRAMING_MAXDIST,      CamCommand.SMARTFRAMING_MAXDIST   },
            { CamObject.CAM_OBJECT_SLIDER_SMARTFRAMING_ANGLE,        CamCommand.SMARTFRAMING_ANGLE     }
        };

        static public CamObject getObject(string objname)
        {
            // Dictionary lookups throw on a null key, so null is answered before ContainsKey runs.
            if (objname == null)
            {
                return CamObject.CAM_OBJECT_UNDEFINED;
            }

            // Unknown names, for example "sliderFoo", map to CAM_OBJECT_UNDEFINED instead of
            // raising KeyNotFoundException.
            if (!CamObjectDict.ContainsKey(objname))
            {
                return CamObject.CAM_OBJECT_UNDEFINED;
            }

            return CamObjectDict[objname];
        }

        static public string getCommand(CamObject obj)
        {
            // Undefined has no entry in the table; this test returns the empty string without a
            // lookup, which is where getObject's fallback leads for any unknown name.
            if (obj == CamObject.CAM_OBJECT_UNDEFINED)
            {
                return string.Empty;
            }

            // Reached by a value cast from an integer outside the enum's members, since every
            // named member other than undefined is in the table.
            if (!CamCommandDict.ContainsKey(obj))
            {
                return string.Empty;
            }

            return CamCommandDict[obj];
        }

        /// <summary>
        /// Static readonly rather than const, so code in other assemblies reads the value at run
        /// time instead of compiling it in.
        /// </summary>
        static public readonly double SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE = 3.0;
    }
}
