/*
 * An Avalonia dialog window that loads its XAML layout when constructed; the OK and Cancel
 * handlers close it with the matching MonEditorDialogResult.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.View
{
public partial class MonTimeSeriesAddressWindow : Window
{
  public MonTimeSeriesAddressWindow()
  {
    this.InitializeComponent();
  }

  private void InitializeComponent()
  {
    AvaloniaXamlLoader.Load(this);
  }

  // Event handlers
  private void BtnOkClick(object sender,
                          RoutedEventArgs e)
  {
    // The value passed to Close becomes the result of the caller's ShowDialog task.
    this.Close(MonEditorDialogResult.Ok);
   }
  private void BtnCancelClick(object sender,
                              RoutedEventArgs e)
  {
    this.Close(MonEditorDialogResult.Cancel);
   }
}
}
