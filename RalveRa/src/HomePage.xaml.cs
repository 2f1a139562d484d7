/*
 * Builds in code the item template for the TasksList list on a page bound to
 * MyTasksRenderViewModel. Each item becomes a white card with a name, an image, a description and
 * a button. The constructor must run InitializeComponent before setting the template, because
 * TasksList is created by the XAML load. Each card's button runs the view model's
 * OnLoadFlowCommand and passes the item itself.
 */
using Xamarin.Forms.Clinical6.UI.Views;
using RalveRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.UI.Controls;
using Xamarin.Forms.Xaml;

namespace RalveRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseContentPage<MyTasksRenderViewModel>
    {
        public HomePage()
        {
            InitializeComponent();
            // TasksList is assigned during InitializeComponent, so this line has to come after
            // that call.
            TasksList.ItemTemplate = LoadDataTemplate();
        }

        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own set
            // of controls.
            return new DataTemplate(() =>
            {
                // The style key must exist in the application resources when a cell is built. The
                // explicit TextColor set here overrides any color from the style, because local
                // values take precedence.
                var nameLabel = new Label { FontSize = 20,
                                 VerticalOptions = LayoutOptions.Start,
                                 Style = (Style)Application.Current.Resources["loginTextSecondary"],
                                 HorizontalTextAlignment = TextAlignment.Center,
                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                 Margin = new Thickness(0, 20, 0, 0),
                                 VerticalTextAlignment = TextAlignment.Start, TextColor = Color.FromRgb(144, 144, 144) };
                // Bindings inside the template resolve against the cell's BindingContext, which is
                // the list item.
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var flowImage = new FFImageLoading.Forms.CachedImage
                {
                      Margin = new Thickness(0, 15, 0, 0),
                      WidthRequest = 100,
                      HorizontalOptions = LayoutOptions.Center,
                      VerticalOptions = LayoutOptions.Start
                };
                // The image is left out of the accessibility tree, so screen readers skip it.
                AutomationProperties.SetIsInAccessibleTree(flowImage, false);
                flowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageFlow");

                var descriptionLabel = new Label { FontSize = 20,
                                 VerticalOptions = LayoutOptions.Start,
                                 Style = (Style)Application.Current.Resources["loginTextSecondary"],
                                 HorizontalTextAlignment = TextAlignment.Center,
                                 HorizontalOptions = LayoutOptions.FillAndExpand,
                                 Margin = new Thickness(10, 20, 10, 0),
                                 VerticalTextAlignment = TextAlignment.Start, TextColor = Color.Black };
                descriptionLabel.SetBinding(Label.TextProperty, "DescriptionFlow");

                var flowButton = new Button{
                               Style = (Style)Application.Current.Resources["StartSuverButtonLight"],
                               Margin = new Thickness(20, 40, 20, 40),
                               VerticalOptions = LayoutOptions.Start
                };
                flowButton.SetBinding(Button.TextProperty, "ButtonTitle");
                // The binding source is the page rather than the item, so the path reaches the
                // page's view model. Every cell therefore shares one command.
                flowButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnLoadFlowCommand", source: this));
                // The path "." passes the whole bound item as the command parameter, so the
                // command knows which card was tapped.
                flowButton.SetBinding(Button.CommandParameterProperty, ".");

                var card = new Frame{
                    Margin = new Thickness(20,20,20,10),
                    CornerRadius = 5,
                    HasShadow = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Content = new StackLayout{
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = {
                            nameLabel,
                            flowImage,
                            descriptionLabel,
                            flowButton
                        }
                    }
                };
                // The grid has a single row, so the card always sits in row 0.
                Grid.SetRow(card, 0);

                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0),
                    RowDefinitions = { new RowDefinition { Height = new GridLength(400) } },
                    Children = {
                                    card
                                }
                };
                // The outer grid is hidden from screen readers as well, leaving only the card
                // content exposed.
                AutomationProperties.SetIsInAccessibleTree(grid, false);

                // The cell height of 400 matches the grid's single 400-unit row, so the card fills
                // the cell.
                return new ViewCell
                {
                    Height = 400,
                    View = grid
                };
            });
        }
    }
}
