namespace BLE_PDL_v2_20
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourceSmXML
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceSmXML()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BLE_PDL_v2_20.ResourceSmXML", typeof(ResourceSmXML).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

		internal static string cy_smartmesh_message_core {
			get {
				return ResourceManager.GetString("cy_smartmesh_message_core", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_message_misc {
			get {
				return ResourceManager.GetString("cy_smartmesh_message_misc", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_configuration {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_configuration", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_custom {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_custom", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_friend {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_friend", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_battery {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_battery", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_level {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_level", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_onoff {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_onoff", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_power {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_power", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_sensor {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_sensor", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_status {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_status", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_generic_time {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_generic_time", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_ctl {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_ctl", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_ctl_temperature {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_ctl_temperature", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_hsl {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_hsl", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_hsl_hue {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_hsl_hue", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_hsl_saturation {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_hsl_saturation", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_lightness {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_lightness", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_light_xyl {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_light_xyl", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_ping {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_ping", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_scene_register {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_scene_register", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_scene_scheduler {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_scene_scheduler", resourceCulture);
			}
		}
		
		internal static string cy_smartmesh_model_security {
			get {
				return ResourceManager.GetString("cy_smartmesh_model_security", resourceCulture);
			}
		}
	}
}
