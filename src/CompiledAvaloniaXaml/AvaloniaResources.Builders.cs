/*
 * Fills Avalonia resource dictionaries and style collections by building their object trees in
 * code, one builder per markup resource. Each two-argument builder creates a XamlIlContext from
 * the caller's service provider, a singleton object array and an avares URI, and makes the
 * supplied root the context's root. It then walks the tree: each object is pushed as the current
 * parent before its properties are set and popped afterwards, so converters and markup extensions
 * resolve against the right ancestors. A finished child is attached to its container only after it
 * is popped, and a keyed entry is added to its dictionary last. The one-argument builders allocate
 * a fresh root, fill it through the matching two-argument builder and return it.
 */
namespace CompiledAvaloniaXaml {
    internal partial class AvaloniaResources {
        // Resources/Icons/StatusWarning.axaml
        public static void Build_Briretec_Mos_Administrator_Resources_Icons_StatusWarning(global::System.IServiceProvider sp, global::Avalonia.Controls.ResourceDictionary rootInstance) {
            // The context carries the service provider, the singleton array and the resource URI;
            // the brush converter calls below receive this context as their service provider.
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(sp, new object[]{Briretec_Mos_Administrator_Resources_Icons_StatusWarning_1_0.Singleton}, "avares://mosadmin/Resources/Icons/StatusWarning.axaml");
            // Root and intermediate root both point at the caller's dictionary, so lookups from
            // nested objects can reach it while it is still being filled.
            __context.RootObject = rootInstance;
            __context.IntermediateRoot = rootInstance;
            global::Avalonia.Controls.ResourceDictionary obj = rootInstance;
            global::Avalonia.Controls.ResourceDictionary __that = (global::Avalonia.Controls.ResourceDictionary)obj;
            // Opens the parent stack; every push below is matched by a pop, ending with the pop of
            // this root just before the name scope is handled.
            __context.PushParent(__that);
            // Resources
            global::Avalonia.Controls.ResourceDictionary prop_2 = __that;
            // The same dictionary seen through IDictionary<object, object>: the 16-pixel entry is
            // added through the ResourceDictionary reference and the 32-pixel entry through this
            // one, and both land in the one instance.
            global::System.Collections.Generic.IDictionary<object, object> prop_3 = __that;
            // StatusWarning_16x
            object prop_5 = (object)"StatusWarning_16x";
            // The 16-pixel icon is a DrawingGroup of three GeometryDrawings, and the order they
            // are added to Children is the order they are painted, so later layers cover earlier
            // ones.
            global::Avalonia.Media.DrawingGroup prop_6 = new global::Avalonia.Media.DrawingGroup();
            global::Avalonia.Media.DrawingGroup __drawing_1 = prop_6;
            // The group is the top parent while its children are built and stays pushed until all
            // three are attached.
            __context.PushParent(__drawing_1);
            // DrawingGroup
            global::Avalonia.Media.DrawingGroup prop_8 = __drawing_1;
            global::Avalonia.Media.DrawingGroup prop_9 = __drawing_1;
            global::Avalonia.Media.GeometryDrawing prop_10 = new global::Avalonia.Media.GeometryDrawing();
            global::Avalonia.Media.GeometryDrawing __drawing_2 = prop_10;
            __context.PushParent(__drawing_2);
            // GeometryDrawing
            __drawing_2.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#00f5f5f5");
            // The F1 prefix selects the nonzero fill rule; the path runs through the square's four
            // corners and Z closes it.
            __drawing_2.Geometry = global::Avalonia.Media.Geometry.Parse("F1 M 16.000,16.000 L 0.000,16.000 L 0.000,0.000 L 16.000,0.000 L 16.000,16.000 Z");
            // Popping before the add restores the group as the top parent for the next layer.
            __context.PopParent();
            // GeometryDrawing
            global::Avalonia.Media.Drawing var_11 = prop_10;
            // The transparent square must be first in Children so the visible layers are painted
            // above it.
            prop_9.Children.Add(var_11);
            // DrawingGroup
            global::Avalonia.Media.DrawingGroup prop_66 = prop_8;
            global::Avalonia.Media.GeometryDrawing var_67 = new global::Avalonia.Media.GeometryDrawing();
            __drawing_2 = var_67;
            __context.PushParent(__drawing_2);
            // GeometryDrawing
            __drawing_2.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#ffffcb00");
            // Three closed subpaths; the first two are the rectangles x 7 to 9, y 5 to 10 and x 7
            // to 9, y 11 to 13, which the third layer repaints on top with another brush.
            __drawing_2.Geometry = global::Avalonia.Media.Geometry.Parse("F1 M 9.000,10.000 L 7.000,10.000 L 7.000,5.000 L 9.000,5.000 L 9.000,10.000 Z M 9.000,13.000 L 7.000,13.000 L 7.000,11.000 L 9.000,11.000 L 9.000,13.000 Z M 8.382,1.000 L 7.618,1.000 L 1.217,13.803 L 2.500,15.000 L 13.500,15.000 L 14.783,13.803 L 8.382,1.000 Z");
            __context.PopParent();
            // GeometryDrawing
            global::Avalonia.Media.Drawing var_78 = var_67;
            prop_66.Children.Add(var_78);
            // Third and last layer, added after the second so it paints over it.
            global::Avalonia.Media.GeometryDrawing prop_83 = new global::Avalonia.Media.GeometryDrawing();
            __drawing_2 = prop_83;
            __context.PushParent(__drawing_2);
            // GeometryDrawing
            __drawing_2.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#ff000000");
            // Covers the same two rectangles as the second layer, listed in the other order.
            __drawing_2.Geometry = global::Avalonia.Media.Geometry.Parse("F1 M 9.000,11.000 L 7.000,11.000 L 7.000,13.000 L 9.000,13.000 L 9.000,11.000 Z M 9.000,10.000 L 7.000,10.000 L 7.000,5.000 L 9.000,5.000 L 9.000,10.000 Z");
            __context.PopParent();
            // GeometryDrawing
            global::Avalonia.Media.Drawing var_94 = prop_83;
            prop_8.Children.Add(var_94);
            // Pops the group, leaving the root dictionary as the top parent before the entry is
            // stored.
            __context.PopParent();
            // DrawingGroup
            object var_96 = (object)prop_6;
            object var_97 = (object)prop_5;
            // Stores the finished group under the key StatusWarning_16x; the group is complete
            // before it becomes reachable through the dictionary.
            prop_2.Add(var_97, var_96);
            // StatusWarning_32x
            global::System.Collections.Generic.IDictionary<object, object> prop_97 = prop_3;
            // The 32-pixel icon repeats the 16-pixel pattern: a new group, three layers in paint
            // order, then one keyed add.
            object prop_98 = (object)"StatusWarning_32x";
            global::Avalonia.Media.DrawingGroup prop_99 = new global::Avalonia.Media.DrawingGroup();
            global::Avalonia.Media.DrawingGroup __drawing_3 = prop_99;
            // A separate group and a separate set of GeometryDrawings, so the two icon sizes share
            // no drawing objects.
            __context.PushParent(__drawing_3);
            // DrawingGroup_2
            global::Avalonia.Media.DrawingGroup prop_101 = __drawing_3;
            global::Avalonia.Media.DrawingGroup prop_102 = __drawing_3;
            global::Avalonia.Media.GeometryDrawing prop_103 = new global::Avalonia.Media.GeometryDrawing();
            global::Avalonia.Media.GeometryDrawing __drawing_4 = prop_103;
            __context.PushParent(__drawing_4);
            // GeometryDrawing_2
            __drawing_4.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#FFF6F6F6");
            // In this compact path form, coordinate pairs after an L with no new command letter
            // continue as further line segments, so one L draws five edges before the lowercase z
            // closes the figure.
            __drawing_4.Geometry = global::Avalonia.Media.Geometry.Parse("F1M14.0004,-0.000399999999999068L0.000400000000000844,28.0006 3.9994,31.9996 27.9994,31.9996 32.0004,28.0006 18.0004,-0.000399999999999068z");
            __context.PopParent();
            // GeometryDrawing_2
            global::Avalonia.Media.Drawing var_114 = prop_103;
            prop_102.Children.Add(var_114);
            global::Avalonia.Media.DrawingGroup prop_119 = prop_101;
            global::Avalonia.Media.GeometryDrawing var_120 = new global::Avalonia.Media.GeometryDrawing();
            __drawing_4 = var_120;
            __context.PushParent(__drawing_4);
            // GeometryDrawing_2
            __drawing_4.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#FFFFCC00");
            // The C segments trace a round dot centred at 16,25 with radius 2: from 16,27 through
            // 14,25, 16,23 and 18,25 back to 16,27. The other subpaths are a bar at x 14 to 18, y
            // 10 to 21 and a closed outline.
            __drawing_4.Geometry = global::Avalonia.Media.Geometry.Parse("F1M18,21L14,21 14,10 18,10z M16,27C14.896,27 14,26.104 14,25 14,23.896 14.896,23 16,23 17.104,23 18,23.896 18,25 18,26.104 17.104,27 16,27 M17,2L16.764,2 15,2 2.5,27.5 5,30 27,30 29.5,27.5z");
            __context.PopParent();
            // GeometryDrawing_2
            global::Avalonia.Media.Drawing var_131 = var_120;
            prop_119.Children.Add(var_131);
            global::Avalonia.Media.GeometryDrawing prop_136 = new global::Avalonia.Media.GeometryDrawing();
            __drawing_4 = prop_136;
            __context.PushParent(__drawing_4);
            // GeometryDrawing_2
            __drawing_4.Brush = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.BrushConverter().ConvertFrom(__context, global::System.Globalization.CultureInfo.InvariantCulture, "#FF000000");
            // Repaints the same dot and bar with the last brush, drawn above the previous layer.
            __drawing_4.Geometry = global::Avalonia.Media.Geometry.Parse("F1M16,23C14.896,23 14,23.896 14,25 14,26.104 14.896,27 16,27 17.104,27 18,26.104 18,25 18,23.896 17.104,23 16,23 M18,21L14,21 14,10 18,10z");
            __context.PopParent();
            // GeometryDrawing_2
            global::Avalonia.Media.Drawing var_147 = prop_136;
            prop_101.Children.Add(var_147);
            // Pops the 32-pixel group, so the root dictionary is again the top parent.
            __context.PopParent();
            // DrawingGroup_2
            object var_149 = (object)prop_99;
            object var_150 = (object)prop_98;
            // Stores the group under StatusWarning_32x through the IDictionary view of the root.
            prop_97.Add(var_150, var_149);
            // Final pop, balancing the push of the root at the start.
            __context.PopParent();
            // A name scope is attached only when the root is a StyledElement; the scope is
            // completed in either case.
            if (obj is global::Avalonia.StyledElement __styledElement) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styledElement, __context.AvaloniaNameScope);
            }
            // Completing the name scope has to come after every object in the tree has been
            // created.
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Wraps the two-argument builder: allocates an empty ResourceDictionary, has the builder
        /// fill it in place and returns that instance.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_StatusWarning(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_StatusWarning(sp, rootInstance);
            return rootInstance;
        }
        /// <summary>
        /// This wrapper and each one down to the State_48x wrapper differ only in which
        /// two-argument builder fills the new dictionary; each returns the instance that builder
        /// populated.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TableView_32x_48x(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TableView_32x_48x(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TagsInfo_16x_16px(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TagsInfo_16x_16px(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TagsInfo_32x_48x(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TagsInfo_32x_48x(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_Tools_16x(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_Tools_16x(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_Tools_32x_48x(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_Tools_32x_48x(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TopicGroups_16x_16px(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TopicGroups_16x_16px(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TopicGroups_32x_48px(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TopicGroups_32x_48px(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_StatusPing(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_StatusPing(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_TopicSubGroups_32x_48px(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_TopicSubGroups_32x_48px(sp, rootInstance);
            return rootInstance;
        }
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Icons_State_48x(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Icons_State_48x(sp, rootInstance);
            return rootInstance;
        }
        // Resources/Text.axaml
        public static void Build_Briretec_Mos_Administrator_Resources_Text(global::System.IServiceProvider sp, global::Avalonia.Controls.ResourceDictionary rootInstance) {
            // Builds string and list resources; a parent is never pushed here because no entry
            // needs a parent during construction.
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(sp, new object[]{Briretec_Mos_Administrator_Resources_Text_2_2.Singleton}, "avares://mosadmin/Resources/Text.axaml");
            __context.RootObject = rootInstance;
            __context.IntermediateRoot = rootInstance;
            // var_1, prop_2, prop_3 and prop_5 all refer to the root dictionary; entries go in
            // through either the ResourceDictionary or the IDictionary view, and both reach the
            // same instance.
            global::Avalonia.Controls.ResourceDictionary var_1 = rootInstance;
            global::Avalonia.Controls.ResourceDictionary prop_2 = rootInstance;
            global::Avalonia.Controls.ResourceDictionary prop_3 = rootInstance;
            global::System.Collections.Generic.IDictionary<object, object> prop_5 = prop_3;
            // OwnPfxCert_Tooltip
            object prop_7 = (object)"OwnPfxCert_Tooltip";
            // By default, the security certificate located in %ProgramData%\...\...\Certificates\Own (Windows), /usr/share/.../.../Certificates/Own/ (Linux) or /usr/local/.../.../Certificates/Own/ (macOS). You can import the certificate by clicking the "Import" button. For more information about the default certificate, see documentation
            object prop_8 = (object)"By default, the security certificate located in %ProgramData%\\...\\...\\Certificates\\Own (Windows), /usr/share/.../.../Certificates/Own/ (Linux) or /usr/local/.../.../Certificates/Own/ (macOS). You can import the certificate by clicking the \"Import\" button. For more information about the default certificate, see documentation";
            object var_9 = (object)prop_7;
            // Maps the key OwnPfxCert_Tooltip to the tooltip string.
            prop_5.Add(var_9, prop_8);
            global::System.Collections.Generic.IDictionary<object, object> prop_10 = prop_3;
            // SecurityPolicy
            object prop_12 = (object)"SecurityPolicy";
            // System.Collections.ArrayList { Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.None, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic128Rsa15, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic256, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic256Sha256 }
            object prop_13 = (object)new global::System.Collections.ArrayList(){Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.None, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic128Rsa15, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic256, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicy.Basic256Sha256};
            object var_45 = (object)prop_12;
            // The list is stored as one value under SecurityPolicy, not as separate entries.
            prop_10.Add(var_45, prop_13);
            // SecurityPolicyMode
            global::System.Collections.Generic.IDictionary<object, object> prop_48 = prop_3;
            object prop_49 = (object)"SecurityPolicyMode";
            // System.Collections.ArrayList { Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.None, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.Sign, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.SignAndEncrypt }
            object prop_50 = (object)new global::System.Collections.ArrayList(){Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.None, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.Sign, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientSecurityPolicyMode.SignAndEncrypt};
            object var_82 = (object)prop_49;
            prop_48.Add(var_82, prop_50);
            // AuthMode
            global::System.Collections.Generic.IDictionary<object, object> prop_85 = prop_3;
            object prop_86 = (object)"AuthMode";
            // System.Collections.ArrayList { Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientAuthMode.Anonymous, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientAuthMode.UserName }
            object prop_87 = (object)new global::System.Collections.ArrayList(){Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientAuthMode.Anonymous, Briretec.Mos.Devices.OpcUaClient.MonOpcUaClientAuthMode.UserName};
            object var_97 = (object)prop_86;
            // The list is stored under AuthMode through the IDictionary view.
            prop_85.Add(var_97, prop_87);
            // GeneralTab_DifferentVersions
            object prop_100 = (object)"GeneralTab_DifferentVersions";
            // Plain string value for the key GeneralTab_DifferentVersions.
            object prop_101 = (object)"The version of the admin application does not match the target server version. This may cause some features to work incorrectly or be unavailable";
            object var_111 = (object)prop_100;
            // Added through the ResourceDictionary view, into the same dictionary as the
            // IDictionary adds above.
            prop_2.Add(var_111, prop_101);
            // Name scope handling is the same as in the icon builder: attached only to a
            // StyledElement root, completed in either case.
            if (var_1 is global::Avalonia.StyledElement __styledElement) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styledElement, __context.AvaloniaNameScope);
            }
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new ResourceDictionary after the two-argument Text builder has filled it.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary Build_Briretec_Mos_Administrator_Resources_Text(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            Build_Briretec_Mos_Administrator_Resources_Text(sp, rootInstance);
            return rootInstance;
        }
        /// <summary>
        /// Same wrapper pattern for a Styles root: the two-argument overload fills the new
        /// collection before it is returned.
        /// </summary>
        public static global::Avalonia.Styling.Styles Build_Briretec_Mos_Administrator_Styles_Shared(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Styling.Styles();
            Build_Briretec_Mos_Administrator_Styles_Shared(sp, rootInstance);
            return rootInstance;
        }
        // Styles/DataValidationErrors.axaml
        public static void Build_Briretec_Mos_Administrator_Styles_DataValidationErrors(global::System.IServiceProvider sp, global::Avalonia.Styling.Styles rootInstance) {
            // Builds one Style for DataValidationErrors. Its own resources hold a converter and
            // two templates, and two setters then fetch the templates back from those resources by
            // key.
            global::XamlIlContext.Context<global::Avalonia.Styling.Styles> __context = new global::XamlIlContext.Context<global::Avalonia.Styling.Styles>(sp, new object[]{Briretec_Mos_Administrator_Styles_DataValidationErrors_3_7.Singleton}, "avares://mosadmin/Styles/DataValidationErrors.axaml");
            __context.RootObject = rootInstance;
            __context.IntermediateRoot = rootInstance;
            global::Avalonia.Styling.Styles obj = rootInstance;
            global::Avalonia.Styling.Styles __that = (global::Avalonia.Styling.Styles)obj;
            __context.PushParent(__that);
            // The style is pushed as a parent so that the StaticResource lookups below can find
            // keys in its Resources.
            global::Avalonia.Styling.Style prop_1 = new global::Avalonia.Styling.Style();
            global::Avalonia.Styling.Style __style_2 = prop_1;
            __context.PushParent(__style_2);
            // Style
            __style_2.Selector = global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.DataValidationErrors));
            // Style
            global::Avalonia.Styling.Style prop_14 = __style_2;
            global::Avalonia.Styling.Style var_16 = __style_2;
            // Keys added to the style's own Resources are scoped to this style rather than to the
            // root collection.
            global::System.Collections.Generic.IDictionary<object, object> prop_17 = __style_2.Resources;
            // ErrorListConverter
            object var_18 = (object)"ErrorListConverter";
            // A single converter instance is created here and shared by every lookup of
            // ErrorListConverter in this style.
            object var_19 = (object)new global::Briretec.Mos.Administrator.Converters.MonErrorListToTextConverter();
            object prop_20 = (object)var_18;
            prop_17.Add(prop_20, var_19);
            // Style
            global::Avalonia.Styling.Style var_36 = var_16;
            string prop_37 = "TooltipDataValidationErrorTemplate";
            // The template is pushed as a parent so that the context captured for its content sees
            // it as the nearest ancestor.
            global::Avalonia.Markup.Xaml.Templates.DataTemplate prop_39 = new global::Avalonia.Markup.Xaml.Templates.DataTemplate();
            global::Avalonia.Markup.Xaml.Templates.DataTemplate __template_1 = prop_39;
            __context.PushParent(__template_1);
            // DataTemplate
            prop_39.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<global::Avalonia.Controls.IControl>(new global::System.Func<global::System.IServiceProvider, object>(XamlClosure_71.Build), __context);
            global::Avalonia.Markup.Xaml.Templates.DataTemplate var_54 = prop_39;
            __context.PopParent();
            // DataTemplate
            global::System.Collections.Generic.IDictionary<object, object> prop_59 = var_36.Resources;
            object prop_60 = (object)prop_37;
            object var_61 = (object)var_54;
            // Stores the data template under TooltipDataValidationErrorTemplate; this must happen
            // before the second setter looks that key up.
            prop_59.Add(prop_60, var_61);
            // Style
            global::Avalonia.Styling.Style var_69 = prop_14;
            string prop_70 = "TooltipDataValidationContentTemplate";
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate prop_72 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate __template_2 = prop_72;
            __context.PushParent(__template_2);
            // ControlTemplate
            __template_2.TargetType = typeof(global::Avalonia.Controls.DataValidationErrors);
            // Deferred content again, built later through XamlClosure_72.Build.
            __template_2.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<global::Avalonia.Controls.IControl>(new global::System.Func<global::System.IServiceProvider, object>(XamlClosure_72.Build), __context);
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate var_205 = prop_72;
            __context.PopParent();
            // ControlTemplate
            global::System.Collections.Generic.IDictionary<object, object> prop_215 = var_69.Resources;
            object prop_216 = (object)prop_70;
            object var_217 = (object)var_205;
            // Stores the control template under TooltipDataValidationContentTemplate; the first
            // setter's lookup depends on this add having run.
            prop_215.Add(prop_216, var_217);
            // Style_4
            global::Avalonia.Styling.Style prop_225 = prop_14;
            global::Avalonia.Styling.Setter prop_227 = new global::Avalonia.Styling.Setter();
            global::Avalonia.Styling.Setter __setter_1 = prop_227;
            __context.PushParent(__setter_1);
            // Setter
            __setter_1.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            // Tells the markup extension that it is providing Setter.Value; it is reset to null
            // right after so later extensions do not see this target.
            __context.ProvideTargetProperty = XamlIlHelpers.SetterValuePropertyInfo();
            // The StaticResource lookup walks the parent stack (setter, then style) and finds
            // TooltipDataValidationContentTemplate in the style's Resources. Moving this before
            // that add would leave the key unresolved at this point.
            __setter_1.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension((object)"TooltipDataValidationContentTemplate").ProvideValue(__context);
            __context.ProvideTargetProperty = null;
            __context.PopParent();
            // Setter
            global::Avalonia.Styling.ISetter var_262 = prop_227;
            prop_225.Setters.Add(var_262);
            // Setter_1
            global::Avalonia.Styling.Setter prop_264 = new global::Avalonia.Styling.Setter();
            global::Avalonia.Styling.Setter __setter_2 = prop_264;
            __context.PushParent(__setter_2);
            // Setter_1
            __setter_2.Property = global::Avalonia.Controls.DataValidationErrors.ErrorTemplateProperty;
            __context.ProvideTargetProperty = XamlIlHelpers.SetterValuePropertyInfo();
            // Resolves TooltipDataValidationErrorTemplate the same way, from the data template
            // stored in the style's resources.
            __setter_2.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension((object)"TooltipDataValidationErrorTemplate").ProvideValue(__context);
            __context.ProvideTargetProperty = null;
            __context.PopParent();
            // Setter_1
            global::Avalonia.Styling.ISetter var_310 = prop_264;
            prop_14.Setters.Add(var_310);
            // Pops the style; the root Styles is again the top parent.
            __context.PopParent();
            // Style
            __that.Add(prop_1);
            __context.PopParent();
            if (obj is global::Avalonia.StyledElement __styledElement) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styledElement, __context.AvaloniaNameScope);
            }
            __context.AvaloniaNameScope.Complete();
        }
        public static global::Avalonia.Styling.Styles Build_Briretec_Mos_Administrator_Styles_DataValidationErrors(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Styling.Styles();
            Build_Briretec_Mos_Administrator_Styles_DataValidationErrors(sp, rootInstance);
            return rootInstance;
        }
        // Styles/MonCodeEditorControl.axaml
        public static void Build_Briretec_Mos_Administrator_Styles_MonCodeEditorControl(global::System.IServiceProvider sp, global::Avalonia.Styling.Styles rootInstance) {
            // Builds one Style for MonCodeEditorControl whose single setter assigns a control
            // template directly, with no resource key in between.
            global::XamlIlContext.Context<global::Avalonia.Styling.Styles> __context = new global::XamlIlContext.Context<global::Avalonia.Styling.Styles>(sp, new object[]{Briretec_Mos_Administrator_Styles_MonCodeEditorControl_4_8.Singleton}, "avares://mosadmin/Styles/MonCodeEditorControl.axaml");
            __context.RootObject = rootInstance;
            __context.IntermediateRoot = rootInstance;
            global::Avalonia.Styling.Styles obj = rootInstance;
            global::Avalonia.Styling.Styles __that = (global::Avalonia.Styling.Styles)obj;
            __context.PushParent(__that);
            global::Avalonia.Styling.Style prop_1 = new global::Avalonia.Styling.Style();
            global::Avalonia.Styling.Style __style_2 = prop_1;
            __context.PushParent(__style_2);
            // Style
            __style_2.Selector = global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Briretec.Mos.Administrator.Controls.MonCodeEditorControl));
            global::Avalonia.Styling.Style prop_13 = __style_2;
            global::Avalonia.Styling.Setter prop_15 = new global::Avalonia.Styling.Setter();
            global::Avalonia.Styling.Setter __setter_1 = prop_15;
            __context.PushParent(__setter_1);
            // Setter
            __setter_1.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            // prop_19 and __setter_1 are the same setter, so the template assigned below becomes
            // this setter's Value.
            global::Avalonia.Styling.Setter prop_19 = __setter_1;
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate prop_21 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate __template_1 = prop_21;
            // The template is pushed under the setter, giving the deferred content a context with
            // template, setter and style as ancestors.
            __context.PushParent(__template_1);
            // ControlTemplate
            __template_1.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<global::Avalonia.Controls.IControl>(new global::System.Func<global::System.IServiceProvider, object>(XamlClosure_73.Build), __context);
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate var_126 = prop_21;
            __context.PopParent();
            // ControlTemplate
            prop_19.Value = (object)var_126;
            // Pops the setter; the template was popped just before the assignment.
            __context.PopParent();
            // Setter
            global::Avalonia.Styling.ISetter var_130 = prop_15;
            prop_13.Setters.Add(var_130);
            // Pops the style, then it is added to the root collection below.
            __context.PopParent();
            // Style
            __that.Add(prop_1);
            // Final pop, matching the push of the root Styles at the start.
            __context.PopParent();
            if (obj is global::Avalonia.StyledElement __styledElement) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styledElement, __context.AvaloniaNameScope);
            }
            // Completes the name scope after the whole style tree has been created.
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new Styles collection after the two-argument MonCodeEditorControl builder has
        /// filled it.
        /// </summary>
        public static global::Avalonia.Styling.Styles Build_Briretec_Mos_Administrator_Styles_MonCodeEditorControl(global::System.IServiceProvider sp) {
            var rootInstance = new global::Avalonia.Styling.Styles();
            Build_Briretec_Mos_Administrator_Styles_MonCodeEditorControl(sp, rootInstance);
            return rootInstance;
        }
    }
}
