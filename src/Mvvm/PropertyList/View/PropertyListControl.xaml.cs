/*
 * Code-behind for an Avalonia user control that loads its XAML markup when it is constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.PropertyList.View;

public partial class PropertyListControl : UserControl
{
	public PropertyListControl()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		AvaloniaXamlLoader.Load(this);
	}
}
