/*
 * Builds Avalonia resource dictionaries: each public method taking only an IServiceProvider
 * creates an empty ResourceDictionary, passes it with the provider to a populate method of the
 * same class, and returns it. The one populate method given here, dxc, merges two asset
 * dictionaries into the root and then adds a single vector icon keyed "Certificate_16x".
 * FilledDrawing turns a color string and a path string into one filled drawing. Nothing is cached,
 * so each factory call returns a new dictionary with new drawing objects.
 */
namespace CompiledAvaloniaXaml
{
    internal partial class qm
    {
        /// <summary>
        /// The dictionary exists before dwy runs, so the populate step only adds to it. sp is
        /// passed on unchanged and is not read here.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dwz(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dwy(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxb(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxa(sp, __parent);
            return __parent;
        }
        public static void dxc(global::System.IServiceProvider sp, global::Avalonia.Controls.ResourceDictionary rootObject)
        {
            // Merged dictionaries are searched when a key is not found in the root itself. That
            // makes the resources in these two files reachable through the dictionary that dxd
            // returns.
            rootObject.MergedDictionaries.Add(new global::Avalonia.Markup.Xaml.MarkupExtensions.ResourceInclude
            {
                Source = new global::System.Uri("avares://mosadmin/Resources/Brushes.axaml")
            });
            rootObject.MergedDictionaries.Add(new global::Avalonia.Markup.Xaml.MarkupExtensions.ResourceInclude
            {
                Source = new global::System.Uri("avares://mosadmin/Resources/BaseDark.axaml")
            });

            // A DrawingGroup paints its children in the order they are added, so later shapes
            // cover earlier ones. All coordinates lie in a 0 to 16 square.
            var certificate = new global::Avalonia.Media.DrawingGroup();
            // This square has no Brush or Pen, so it paints nothing. It spans the full 16 by 16
            // area, while the first colored shape only starts at y 2.
            certificate.Children.Add(new global::Avalonia.Media.GeometryDrawing
            {
                Geometry = global::Avalonia.Media.Geometry.Parse("F1 M 16.000,16.000 L 0.000,16.000 L 0.000,0.000 L 16.000,0.000 L 16.000,16.000 Z")
            });
            // The darker frame runs from y 2 to 13. The lighter inset that follows is one unit
            // smaller on each side (1,3 to 15,12), which leaves a one-unit dark border.
            certificate.Children.Add(FilledDrawing("#ff5b6abf", "F1 M 16.000,13.000 L 0.000,13.000 L 0.000,2.000 L 16.000,2.000 L 16.000,13.000 Z"));
            certificate.Children.Add(FilledDrawing("#ffe7e9f5", "F1 M 15.000,12.000 L 1.000,12.000 L 1.000,3.000 L 15.000,3.000 L 15.000,12.000 Z"));
            // Three one-unit-high bars start at x 4 and sit at y 4, 6 and 8. They end at x 12, 9
            // and 8 respectively.
            certificate.Children.Add(FilledDrawing("#ff5b6abf", "F1 M 12.000,5.000 L 4.000,5.000 L 4.000,4.000 L 12.000,4.000 L 12.000,5.000 Z"));
            certificate.Children.Add(FilledDrawing("#ff5b6abf", "F1 M 9.000,7.000 L 4.000,7.000 L 4.000,6.000 L 9.000,6.000 L 9.000,7.000 Z"));
            certificate.Children.Add(FilledDrawing("#ff5b6abf", "F1 M 8.000,9.000 L 4.000,9.000 L 4.000,8.000 L 8.000,8.000 L 8.000,9.000 Z"));
            // The ribbon is 4 wide and runs from y 11 down to 15.973, with its bottom edge notched
            // up to y 14 at x 12. It is added before the seal, so the seal covers its top.
            certificate.Children.Add(FilledDrawing("#ff5b6abf", "F1 M 14.000,15.973 L 12.000,14.000 L 10.000,15.973 L 10.000,11.000 L 14.000,11.000 L 14.000,15.973 Z"));

            // Four cubic Béziers approximate a circle centered at 11.5, 9.5 with radius 2.5,
            // spanning x 9 to 14 and y 7 to 12.
            var seal = FilledDrawing("#ffe7e9f5", "F1 M 14.000,9.500 C 14.000,10.881 12.881,12.000 11.500,12.000 C 10.119,12.000 9.000,10.881 9.000,9.500 C 9.000,8.119 10.119,7.000 11.500,7.000 C 12.881,7.000 14.000,8.119 14.000,9.500 Z");
            // The 1-unit pen outlines the light disc in the dark color. Half the stroke lies
            // outside the path, so the visible disc reaches about radius 3.
            seal.Pen = new global::Avalonia.Media.Pen
            {
                Brush = global::Avalonia.Media.Brush.Parse("#ff5b6abf"),
                Thickness = 1D,
                MiterLimit = 1D
            };
            certificate.Children.Add(seal);

            // Lookups of "Certificate_16x" return this one DrawingGroup instance for this
            // dictionary.
            rootObject.Add("Certificate_16x", certificate);
        }
        /// <summary>
        /// The color strings used here are #AARRGGBB hex. The leading "F1" in each path selects the
        /// nonzero fill rule. Each call parses a new brush and geometry, so no two drawings share
        /// them.
        /// </summary>
        private static global::Avalonia.Media.GeometryDrawing FilledDrawing(string color, string path)
        {
            return new global::Avalonia.Media.GeometryDrawing
            {
                Brush = global::Avalonia.Media.Brush.Parse(color),
                Geometry = global::Avalonia.Media.Geometry.Parse(path)
            };
        }
        /// <summary>
        /// Pairs dxc with a fresh dictionary, so every call re-parses all the geometry and yields
        /// an independent icon.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dxd(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxc(sp, __parent);
            return __parent;
        }
        /// <summary>
        /// Like every factory from here down, this one only forwards sp. What ends up in the
        /// dictionary depends entirely on the populate method it calls.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary dxf(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxe(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxh(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxg(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxj(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxi(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxl(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxk(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxn(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxm(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxp(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxo(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxr(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxq(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxt(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxs(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxv(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxu(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxx(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxw(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dxz(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dxy(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dyb(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dya(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dyd(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dyc(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dyf(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dye(sp, __parent);
            return __parent;
        }
        public static global::Avalonia.Controls.ResourceDictionary dyh(global::System.IServiceProvider sp)
        {
            var __parent = new global::Avalonia.Controls.ResourceDictionary();
            dyg(sp, __parent);
            return __parent;
        }
    }
}
