using Xamarin.Forms;

namespace Dorrano.Pages.DetailsPages {
	public partial class LibraryPage : global::Xamarin.Forms.ContentPage {
		private sealed partial class ResultTemplate {
			internal LibraryPage root;

			/// <summary>
			/// Builds one library card per item; the returned ViewCell gets the list row's item as
			/// binding context, so every path bound below must exist on that item.
			/// </summary>
			internal object LoadDataTemplate()
			{
				global::Xamarin.Forms.Image image = new global::Xamarin.Forms.Image();
				global::Xamarin.Forms.Label categoryStr = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.Label subCategoryStr = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.Label diagnosisStr = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.StackLayout catDiaStackLayout = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.Label modality = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.Label approvedLevel = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.StackLayout planAppStackLayout = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.StackLayout verticalLayout = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.Label severity = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.Image image2 = new global::Xamarin.Forms.Image();
				global::Xamarin.Forms.Label imageCount = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.Image bookmarked = new global::Xamarin.Forms.Image();
				global::Xamarin.Forms.StackLayout horizontalLayout = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.Frame frame = new global::Xamarin.Forms.Frame();
				global::Xamarin.Forms.ViewCell viewCell = new global::Xamarin.Forms.ViewCell();
				// Both triggers target Image because they are attached to the bookmark image,
				// whose Source they set.
				global::Xamarin.Forms.DataTrigger dataTrigger = new global::Xamarin.Forms.DataTrigger(typeof (global::Xamarin.Forms.Image));
				global::Xamarin.Forms.DataTrigger dataTrigger2 = new global::Xamarin.Forms.DataTrigger(typeof (global::Xamarin.Forms.Image));
				// The card draws a light gray outline instead of a shadow; the 5 margin keeps
				// neighbouring cards apart and the 8 padding insets the content.
				frame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, false);
				frame.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.White);
				frame.SetValue(global::Xamarin.Forms.Frame.OutlineColorProperty, global::Xamarin.Forms.Color.LightGray);
				frame.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5.0));
				frame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(8.0));
				// The left column holds the texts and the right column holds severity, image count
				// and star, stacked vertically.
				horizontalLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
				verticalLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
				image.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 14.0);
				image.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 14.0);
				// StartAndExpand keeps the 14 by 14 icon at the top of its column; the 3 top
				// margin lowers it a little.
				image.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
				image.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0, 3.0, 0.0, 0.0));
				image.SetValue(global::Xamarin.Forms.Image.SourceProperty, global::Xamarin.Forms.ImageSource.FromFile("sheet"));
				verticalLayout.Children.Add(image);
				// Category, subcategory and diagnosis share one row with spacing 2; only the
				// diagnosis truncates at the tail, so the row keeps one line when the text runs
				// long.
				catDiaStackLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
				catDiaStackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 2.0);
				catDiaStackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				categoryStr.SetBinding(global::Xamarin.Forms.Label.TextProperty, "CategoryStr");
				// The RGB parts are given as 0-255 values over 255 because Color takes channels
				// from 0 to 1.
				categoryStr.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(31.0 / 255.0, 56.0 / 255.0, 83.0 / 255.0, 1.0));
				categoryStr.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 15.0);
				catDiaStackLayout.Children.Add(categoryStr);
				subCategoryStr.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SubCategoryStr");
				subCategoryStr.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Gray);
				subCategoryStr.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 12.0);
				catDiaStackLayout.Children.Add(subCategoryStr);
				diagnosisStr.SetBinding(global::Xamarin.Forms.Label.TextProperty, "DiagnosisStr");
				diagnosisStr.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Gray);
				diagnosisStr.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
				diagnosisStr.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 12.0);
				catDiaStackLayout.Children.Add(diagnosisStr);
				verticalLayout.Children.Add(catDiaStackLayout);
				// Second row: imaging type and approval level side by side; the approval level may
				// wrap onto several lines.
				stackLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
				stackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 2.0);
				stackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				modality.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ModalityName");
				// The same teal is used for both labels in this row; change both together to keep
				// them matching.
				modality.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(10.0 / 255.0, 156.0 / 255.0, 143.0 / 255.0, 1.0));
				modality.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 12.0);
				stackLayout.Children.Add(modality);
				approvedLevel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ApprovedLevelName");
				approvedLevel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(10.0 / 255.0, 156.0 / 255.0, 143.0 / 255.0, 1.0));
				approvedLevel.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
				approvedLevel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 12.0);
				stackLayout.Children.Add(approvedLevel);
				verticalLayout.Children.Add(stackLayout);
				horizontalLayout.Children.Add(verticalLayout);
				planAppStackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 2.0);
				// EndAndExpand puts the right column at the right edge of the card whatever the
				// width of the left column.
				planAppStackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
				planAppStackLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
				severity.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SeverityName");
				severity.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				severity.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 10.0);
				planAppStackLayout.Children.Add(severity);
				// The 10 by 10 photo icon sits just before the image count; the 5 left margin
				// spaces it from the severity text above.
				image2.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 10.0);
				image2.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 2.0, 0.0));
				image2.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 10.0);
				image2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				image2.SetValue(global::Xamarin.Forms.Image.SourceProperty, global::Xamarin.Forms.ImageSource.FromFile("photo"));
				planAppStackLayout.Children.Add(image2);
				// ImagesCount is bound to Text, so its value is shown as text.
				imageCount.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ImagesCount");
				imageCount.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 5.0, 0.0));
				imageCount.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				imageCount.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 10.0);
				planAppStackLayout.Children.Add(imageCount);
				bookmarked.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				bookmarked.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 15.0);
				bookmarked.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 15.0);
				// Two triggers, one for "true" and one for "false", set the star's source; the
				// image has no default source, so a value matching neither leaves it blank.
				dataTrigger.Binding = new global::Xamarin.Forms.Binding("isBookmark");
				// The trigger value is the string "false", compared against the bound isBookmark
				// value; keep this spelling in step with the "true" trigger below.
				dataTrigger.Value = "false";
				global::Xamarin.Forms.Setter setter = new global::Xamarin.Forms.Setter();
				setter.Property = global::Xamarin.Forms.Image.SourceProperty;
				setter.Value = global::Xamarin.Forms.ImageSource.FromFile("starnot.png");
				dataTrigger.Setters.Add(setter);
				bookmarked.Triggers.Add(dataTrigger);
				// Mirrors the "false" trigger; both bind the same path, so renaming isBookmark on
				// the item means changing both bindings.
				dataTrigger2.Binding = new global::Xamarin.Forms.Binding("isBookmark");
				dataTrigger2.Value = "true";
				global::Xamarin.Forms.Setter setter2 = new global::Xamarin.Forms.Setter();
				setter2.Property = global::Xamarin.Forms.Image.SourceProperty;
				setter2.Value = global::Xamarin.Forms.ImageSource.FromFile("star.png");
				dataTrigger2.Setters.Add(setter2);
				bookmarked.Triggers.Add(dataTrigger2);
				planAppStackLayout.Children.Add(bookmarked);
				horizontalLayout.Children.Add(planAppStackLayout);
				// The frame content and the cell view are set only after all children are added,
				// so the full tree is attached in one step.
				frame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, horizontalLayout);
				viewCell.View = frame;
				return viewCell;
			}
		}
	}
}
