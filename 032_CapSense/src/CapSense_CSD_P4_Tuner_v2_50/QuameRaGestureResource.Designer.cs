namespace CapSense_CSD_P4_Tuner_v2_50 {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class QuameRaGestureResource {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal QuameRaGestureResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CapSense_CSD_P4_Tuner_v2_50.QuameRaGestureResource", typeof(QuameRaGestureResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap galdenia_logo_edit {
            get {
                object obj = ResourceManager.GetObject("galdenia_logo_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_CLICK {
            get {
                object obj = ResourceManager.GetObject("MT_CLICK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_EAST {
            get {
                object obj = ResourceManager.GetObject("MT_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_N_EAST {
            get {
                object obj = ResourceManager.GetObject("MT_N_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_N_WEST {
            get {
                object obj = ResourceManager.GetObject("MT_N_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_NORTH {
            get {
                object obj = ResourceManager.GetObject("MT_NORTH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_S_EAST {
            get {
                object obj = ResourceManager.GetObject("MT_S_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_S_WEST {
            get {
                object obj = ResourceManager.GetObject("MT_S_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_SOUTH {
            get {
                object obj = ResourceManager.GetObject("MT_SOUTH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_WEST {
            get {
                object obj = ResourceManager.GetObject("MT_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_ZOOM_IN {
            get {
                object obj = ResourceManager.GetObject("MT_ZOOM_IN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MT_ZOOM_OUT {
            get {
                object obj = ResourceManager.GetObject("MT_ZOOM_OUT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_CLICK {
            get {
                object obj = ResourceManager.GetObject("ST_CLICK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_CLICK_AND_DRAG {
            get {
                object obj = ResourceManager.GetObject("ST_CLICK_AND_DRAG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_DOUBLECLICK {
            get {
                object obj = ResourceManager.GetObject("ST_DOUBLECLICK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_E_EDGE_SWIPE {
            get {
                object obj = ResourceManager.GetObject("ST_E_EDGE_SWIPE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_EAST {
            get {
                object obj = ResourceManager.GetObject("ST_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_N_EAST {
            get {
                object obj = ResourceManager.GetObject("ST_N_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_N_EDGE_SWIPE {
            get {
                object obj = ResourceManager.GetObject("ST_N_EDGE_SWIPE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_N_WEST {
            get {
                object obj = ResourceManager.GetObject("ST_N_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_NORTH {
            get {
                object obj = ResourceManager.GetObject("ST_NORTH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_ROTATE_CCW {
            get {
                object obj = ResourceManager.GetObject("ST_ROTATE_CCW", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_ROTATE_CW {
            get {
                object obj = ResourceManager.GetObject("ST_ROTATE_CW", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_S_EAST {
            get {
                object obj = ResourceManager.GetObject("ST_S_EAST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_S_EDGE_SWIPE {
            get {
                object obj = ResourceManager.GetObject("ST_S_EDGE_SWIPE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_S_WEST {
            get {
                object obj = ResourceManager.GetObject("ST_S_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_SOUTH {
            get {
                object obj = ResourceManager.GetObject("ST_SOUTH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_W_EDGE_SWIPE {
            get {
                object obj = ResourceManager.GetObject("ST_W_EDGE_SWIPE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ST_WEST {
            get {
                object obj = ResourceManager.GetObject("ST_WEST", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Unknown {
            get {
                object obj = ResourceManager.GetObject("Unknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
