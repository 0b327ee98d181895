namespace Pelreza.SpeedTracePro.TraceAnalyzer.Properties {
    // The texts of the resource set that the code reads and Resources.Designer.cs does not declare,
    // in the designer's own form. The set is the build's placeholder (build/parts/044.props): each is empty.
    public partial class Resources {
        public static string ARIAL {
            get {
                return ResourceManager.GetString("ARIAL", resourceCulture);
            }
        }

        public static string CLOSING {
            get {
                return ResourceManager.GetString("CLOSING", resourceCulture);
            }
        }

        public static string CONFIG {
            get {
                return ResourceManager.GetString("CONFIG", resourceCulture);
            }
        }

        public static string CPU {
            get {
                return ResourceManager.GetString("CPU", resourceCulture);
            }
        }

        public static string FORWARD_SLASH {
            get {
                return ResourceManager.GetString("FORWARD_SLASH", resourceCulture);
            }
        }

        public static string GLOBAL_APPCONFIG {
            get {
                return ResourceManager.GetString("GLOBAL_APPCONFIG", resourceCulture);
            }
        }

        public static string NET {
            get {
                return ResourceManager.GetString("NET", resourceCulture);
            }
        }

        public static string OPENING {
            get {
                return ResourceManager.GetString("OPENING", resourceCulture);
            }
        }

        public static string OWN {
            get {
                return ResourceManager.GetString("OWN", resourceCulture);
            }
        }

        public static string PARENT_TOTAL {
            get {
                return ResourceManager.GetString("PARENT_TOTAL", resourceCulture);
            }
        }

        public static string SINCE {
            get {
                return ResourceManager.GetString("SINCE", resourceCulture);
            }
        }

        public static string THE_USER_MARKS_FILE {
            get {
                return ResourceManager.GetString("THE_USER_MARKS_FILE", resourceCulture);
            }
        }

        public static string TIME {
            get {
                return ResourceManager.GetString("TIME", resourceCulture);
            }
        }

        public static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }

        public static string TRACE_START {
            get {
                return ResourceManager.GetString("TRACE_START", resourceCulture);
            }
        }

        public static string Windows_x64 {
            get {
                return ResourceManager.GetString("Windows_x64", resourceCulture);
            }
        }

        public static string Windows_x86 {
            get {
                return ResourceManager.GetString("Windows_x86", resourceCulture);
            }
        }

        public static string TraceAnalyzerNodeWithIDIsNotVisibleInTheTree {
            get {
                return ResourceManager.GetString("TraceAnalyzerNodeWithIDIsNotVisibleInTheTree", resourceCulture);
            }
        }

        public static string TraceAnalyzerMessageBoxError {
            get {
                return ResourceManager.GetString("TraceAnalyzerMessageBoxError", resourceCulture);
            }
        }

        public static string TraceAnalyzerCouldNotFindNodeWithID {
            get {
                return ResourceManager.GetString("TraceAnalyzerCouldNotFindNodeWithID", resourceCulture);
            }
        }
    }
}
