/*
 * Builds the return policy page: adds a footer, then loads the "returnpolicy" topic into wv on a
 * background task.
 */
using Draderex.Helper;
using Draderex.Views.Controls;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PolicyPage : ContentPage
  {
    public static Page page;

    public PolicyPage()
    {
      InitializeComponent();
      // Each new instance overwrites this static reference.
      page = this;

      stkFooter.Children.Add(new Footer("", this));

      // The task is not awaited, so the constructor returns before loading finishes.
      Task.Run(() =>
      {
        return WebApiServices.getNewsPageTopic(wv, "returnpolicy");
      });
    }
  }
}
