/*
 * Builds Avalonia resource dictionaries for two resource URIs: Brand.axaml gets one
 * application-title string, and Converters.axaml gets a set of named value-converter instances.
 * Each populate method (dws, dww) wraps the caller's dictionary in a XamlIlContext context that
 * holds the service provider, a one-element object array and the resource URI. It then adds
 * entries straight into that dictionary, attaches the context's name scope if the root is a
 * StyledElement, and completes the scope. The small factory methods create an empty dictionary,
 * pass it to a populate method and return it, so callers can get a fresh dictionary or fill one
 * they already hold.
 */
#nullable enable
using System;
using System.ComponentModel;
using Avalonia.Animation;
using Avalonia.Animation.Animators;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Metadata;
using Avalonia.Styling;
using Briretec.Mos.Administrator.Converters;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters;
using Briretec.Mos.Administrator.ViewModels;
using Briretec.Mos.Administrator.Views;
using Briretec.Mos.Administrator.Views.Controls;
using Briretec.Mos.Administrator.Views.Controls.PairedComboBoxNumericUpDown;
using Briretec.Mos.Administrator.Views.Controls.Таблицы_ТранспортРесурсов;
using Briretec.Mos.Administrator.Views.ТаблицыЭкземпляров;
namespace CompiledAvaloniaXaml {
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal partial class qm {
        /// <summary>
        /// Returns the same new instance that dwq received, so whatever dwq adds is what the caller
        /// gets.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dwr(global::System.IServiceProvider sp) {
            global::Avalonia.Controls.ResourceDictionary __value = new global::Avalonia.Controls.ResourceDictionary();
            dwq(sp, __value);
            return __value;
        }
        
        /// <summary>
        /// Fills rootObject in place and returns nothing; the caller keeps ownership, and running
        /// it again on the same dictionary would add the same key a second time.
        /// </summary>
        public static void dws(global::System.IServiceProvider sp, global::Avalonia.Controls.ResourceDictionary rootObject) {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(sp, new object[] {
            qm.sh.Singleton}, "avares://mosadmin/Resources/Brand.axaml");
            // Both roots point at the caller's dictionary, so anything resolved through the
            // context while loading sees the object being filled rather than a copy.
            __context.RootObject = rootObject;
            __context.IntermediateRoot = rootObject;
            global::Avalonia.Controls.ResourceDictionary __root = rootObject;
            global::Avalonia.Controls.ResourceDictionary __parent = rootObject;
            __parent.Add("ApplicationTitle", "Briretec Server Administrator");
            // The scope is attached only when the root is a StyledElement; either way Complete
            // below still runs.
            if (__root is global::Avalonia.StyledElement __styled_root) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styled_root, __context.AvaloniaNameScope);
            }
            // Completing closes the name scope, so no further names can be registered in it after
            // loading finishes.
            __context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Pairs with dws: a new empty dictionary is filled with the brand entry and returned.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dwt(global::System.IServiceProvider sp) {
            global::Avalonia.Controls.ResourceDictionary __value = new global::Avalonia.Controls.ResourceDictionary();
            dws(sp, __value);
            return __value;
        }
        
        /// <summary>
        /// Creates an empty dictionary and hands it to dwu, returning that same instance.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dwv(global::System.IServiceProvider sp) {
            global::Avalonia.Controls.ResourceDictionary __value = new global::Avalonia.Controls.ResourceDictionary();
            dwu(sp, __value);
            return __value;
        }
        
        /// <summary>
        /// Adds 21 converters keyed by name; each key gets its own new instance, so converters with
        /// settable properties can be configured per key without affecting the others.
        /// </summary>
        public static void dww(global::System.IServiceProvider sp, global::Avalonia.Controls.ResourceDictionary rootObject) {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(sp, new object[] {
            qm.sj.Singleton}, "avares://mosadmin/Resources/Converters.axaml");
            __context.RootObject = rootObject;
            __context.IntermediateRoot = rootObject;
            global::Avalonia.Controls.ResourceDictionary __root = rootObject;
            global::Avalonia.Controls.ResourceDictionary __parent = rootObject;
            // __parent1 is just another reference to the root dictionary; every Add below goes
            // into rootObject.
            global::Avalonia.Controls.ResourceDictionary
            	__parent1 = __parent;
            __parent1.Add("BooleanNegationConverter", new global::Briretec.Mos.Administrator.Converters.MonBooleanNegationConverter() {
                });
            __parent1.Add("TextIdToStringConverter", new global::Briretec.Mos.Administrator.Converters.MonTextIdToStringConverter() {
                });
            __parent1.Add("NumericIdToStringConverter", new global::Briretec.Mos.Administrator.Converters.MonNumericIdToStringConverter() {
                });
            // Keeps the result properties at whatever defaults MonEnumToObjectConverter defines;
            // only the next entry overrides them.
            __parent1.Add("EnumToBoolean", new global::Briretec.Mos.Administrator.Converters.MonEnumToObjectConverter() {
                });
            // Same converter type as EnumToBoolean, with the results swapped: a match yields false
            // and a non-match yields true.
            __parent1.Add("EnumToInverseBoolean", new global::Briretec.Mos.Administrator.Converters.MonEnumToObjectConverter() {
                    FalseResult = (object) (true), TrueResult = (object) (false)});
            __parent1.
            	Add("ComboBoxItemConverter", new global::Briretec.Mos.Administrator.Converters.MonComboBoxItemConverter() {
                });
            // The two IsType entries share one type and differ only in ConverterMode, Equals here
            // and Is in the next entry.
            __parent1.Add("IsTypeConverterEqual", new global::Briretec.Mos.Administrator.Converters.MonIsTypeConverter() {
                    ConverterMode = global::Briretec.Mos.Administrator.Converters.MonIsTypeConverterMode.Equals});
            __parent1.Add("IsTypeConverterIs", new global::Briretec.Mos.Administrator.Converters.MonIsTypeConverter() {
                    ConverterMode = global::Briretec.Mos.Administrator.Converters.MonIsTypeConverterMode.Is});
            __parent1.Add("Base64Converter", new global::Briretec.Mos.Administrator.Converters.MonStringBase64Converter() {
                });
            __parent1.Add("StringToGuidConverter", new global::Briretec.Mos.Administrator.Converters.MonStringToGuidConverter() {
                });
            __parent1.Add("MonOidToStringConverter", new global::Briretec.Mos.Administrator.Converters.MonOidToStringConverter() {
                });
            __parent1.Add("X509CertificateToSubjectConverter", new global::Briretec.Mos.Administrator.Converters.MonX509CertificateToSubjectConverter() {
                });
            __parent1.Add("ErrorListConverter", new global::Briretec.Mos.Administrator.Converters.MonErrorListToTextConverter() {
                });
            __parent1.Add("StringToEmailAddressConverter", new global::Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters.MonStringToEmailAddressConverter() {
                });
            __parent1.Add("StringToActivationIdConverter", new global::Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters.MonStringToActivationIdConverter() {
                });
            // The three brushes are SolidColorBrush instances whose colours come from packed
            // 32-bit values read by Color.FromUInt32 as ARGB; the converter picks one according to
            // the status it is given.
            __parent1.Add("StatusToBrushConverter", new global::Briretec.Mos.Administrator.Converters.MonValueStatusToBrushConverter() {
                    GoodBrush = new global::Avalonia.Media.SolidColorBrush() {Color = global::Avalonia.Media.Color.FromUInt32(4283741552)}, UncertainBrush = new global::Avalonia.Media.SolidColorBrush() {Color = global::Avalonia.Media.Color.FromUInt32(4288781443)}, BadBrush = new global::Avalonia.Media.SolidColorBrush() {Color = global::Avalonia.Media.Color.FromUInt32(4294668377)}});
            __parent1.Add("ArrayValueToStringConverter", new global::Briretec.Mos.Administrator.Converters.MonArrayValueToString() {
                });
            __parent1.Add("ObjectToDisplayTextConverter", new global::Briretec.Mos.Administrator.Converters.MonObjectToDisplayTextConverter() {
                });
            __parent1.Add("JoinConverter", new global::Briretec.Mos.Administrator.Converters.MonStringJoinConverter() {
                });
            // Maps true to VerticalAlignment.Stretch and false to VerticalAlignment.Center.
            __parent1.Add("AcceptReturnToVAlignmentConverter", new global::Briretec.Mos.Administrator.Converters.MonBooleanToObjectConverter() {
                    TrueValue = (object) (global::Avalonia.Layout.VerticalAlignment.Stretch), FalseValue = (object) (global::Avalonia.Layout.VerticalAlignment.Center)});
            __parent1.Add("InvariantFormatConverter", new global::Briretec.Mos.Administrator.Converters.MonInvariantStringFormatConverter() {
                });
            // Same ending as the brand dictionary: the scope is attached only for a StyledElement
            // root and is completed in both cases.
            if (__root is global::Avalonia.StyledElement __styled_root) {
                global::Avalonia.Controls.NameScope.SetNameScope(__styled_root, __context.AvaloniaNameScope);
            }
            __context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Pairs with dww: a new empty dictionary is filled with all the converter entries and
        /// returned.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dwx(global::System.IServiceProvider sp) {
            global::Avalonia.Controls.ResourceDictionary __value = new global::Avalonia.Controls.ResourceDictionary();
            dww(sp, __value);
            return __value;
        }
    }
}
