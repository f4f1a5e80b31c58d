/*
 * Builds the list cell for one library result entirely in code. A ViewCell wraps a Frame holding a
 * horizontal row of two columns. The left column has a sheet icon, category, subcategory and
 * diagnosis labels, then modality and approved-level labels. The right column has severity, a
 * photo icon with an image count, and a bookmark star. Label texts are bindings to item
 * properties, so they fill in only once a result item becomes the cell's binding context. Every
 * call builds a fresh tree of views, so no two cells share a control.
 */
using Xamarin.Forms;

namespace Dorrano.Pages.DetailsPages {
	public partial class LibraryPage : ContentPage {
		private sealed partial class ResultTemplate {
			internal LibraryPage root;

			/// <summary>
			/// The object return type fits the Func&lt;object&gt; factory shape that a
			/// Xamarin.Forms DataTemplate accepts. Views are created first and wired together
			/// later; only the finished ViewCell leaves the method.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Image sheetIcon = new Image();
				Label categoryStr = new Label();
				Label subCategoryStr = new Label();
				Label diagnosisStr = new Label();
				StackLayout catDiaStackLayout = new StackLayout();
				Label modality = new Label();
				Label approvedLevel = new Label();
				StackLayout planAppStackLayout = new StackLayout();
				StackLayout modalityLayout = new StackLayout();
				StackLayout verticalLayout = new StackLayout();
				Label severity = new Label();
				Image photoIcon = new Image();
				Label imageCount = new Label();
				Image bookmarked = new Image();
				StackLayout horizontalLayout = new StackLayout();
				Frame frame = new Frame();
				ViewCell viewCell = new ViewCell();
				// Both triggers target Image because they are attached to the bookmark image
				// below, which gets its Source only through them.
				DataTrigger notBookmarkedTrigger = new DataTrigger(typeof(Image));
				DataTrigger bookmarkedTrigger = new DataTrigger(typeof(Image));
				// A white frame without shadow and with a light gray outline; 5 of margin plus 8
				// of padding separates neighbouring cells.
				frame.SetValue(Frame.HasShadowProperty, false);
				frame.SetValue(VisualElement.BackgroundColorProperty, Color.White);
				frame.SetValue(Frame.OutlineColorProperty, Color.LightGray);
				frame.SetValue(View.MarginProperty, new Thickness(5.0));
				frame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(8.0));
				horizontalLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
				verticalLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
				sheetIcon.SetValue(VisualElement.HeightRequestProperty, 14.0);
				sheetIcon.SetValue(VisualElement.WidthRequestProperty, 14.0);
				sheetIcon.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
				sheetIcon.SetValue(View.MarginProperty, new Thickness(0.0, 3.0, 0.0, 0.0));
				// No extension is given, so the platform resolves the "sheet" resource by name.
				sheetIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("sheet"));
				verticalLayout.Children.Add(sheetIcon);
				catDiaStackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
				catDiaStackLayout.SetValue(StackLayout.SpacingProperty, 2.0);
				// FillAndExpand lets this row take whatever width the right column leaves free.
				catDiaStackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				categoryStr.SetBinding(Label.TextProperty, "CategoryStr");
				// Color takes channels from 0 to 1, so byte values are divided by 255; for
				// example, 31 becomes about 0.122.
				categoryStr.SetValue(Label.TextColorProperty, new Color(31.0 / 255.0, 56.0 / 255.0, 83.0 / 255.0, 1.0));
				categoryStr.SetValue(Label.FontSizeProperty, 15.0);
				catDiaStackLayout.Children.Add(categoryStr);
				subCategoryStr.SetBinding(Label.TextProperty, "SubCategoryStr");
				subCategoryStr.SetValue(Label.TextColorProperty, Color.Gray);
				subCategoryStr.SetValue(Label.FontSizeProperty, 12.0);
				catDiaStackLayout.Children.Add(subCategoryStr);
				diagnosisStr.SetBinding(Label.TextProperty, "DiagnosisStr");
				diagnosisStr.SetValue(Label.TextColorProperty, Color.Gray);
				// Tail truncation keeps a long diagnosis on one line, ending in an ellipsis,
				// instead of pushing the row taller.
				diagnosisStr.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				diagnosisStr.SetValue(Label.FontSizeProperty, 12.0);
				catDiaStackLayout.Children.Add(diagnosisStr);
				verticalLayout.Children.Add(catDiaStackLayout);
				modalityLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
				modalityLayout.SetValue(StackLayout.SpacingProperty, 2.0);
				modalityLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				modality.SetBinding(Label.TextProperty, "ModalityName");
				modality.SetValue(Label.TextColorProperty, new Color(10.0 / 255.0, 156.0 / 255.0, 143.0 / 255.0, 1.0));
				modality.SetValue(Label.FontSizeProperty, 12.0);
				modalityLayout.Children.Add(modality);
				approvedLevel.SetBinding(Label.TextProperty, "ApprovedLevelName");
				approvedLevel.SetValue(Label.TextColorProperty, new Color(10.0 / 255.0, 156.0 / 255.0, 143.0 / 255.0, 1.0));
				// Word wrap lets a long approved-level name break onto more lines within its share
				// of the row.
				approvedLevel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
				approvedLevel.SetValue(Label.FontSizeProperty, 12.0);
				modalityLayout.Children.Add(approvedLevel);
				verticalLayout.Children.Add(modalityLayout);
				// The text column is added to the row before the right column, so it sits on the
				// leading side.
				horizontalLayout.Children.Add(verticalLayout);
				planAppStackLayout.SetValue(StackLayout.SpacingProperty, 2.0);
				// EndAndExpand pushes the severity, photo and bookmark column to the trailing edge
				// of the row.
				planAppStackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
				planAppStackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
				severity.SetBinding(Label.TextProperty, "SeverityName");
				severity.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
				severity.SetValue(Label.FontSizeProperty, 10.0);
				planAppStackLayout.Children.Add(severity);
				photoIcon.SetValue(VisualElement.WidthRequestProperty, 10.0);
				photoIcon.SetValue(View.MarginProperty, new Thickness(5.0, 0.0, 2.0, 0.0));
				photoIcon.SetValue(VisualElement.HeightRequestProperty, 10.0);
				// Each child of the right column is aligned End, so short items line up at the
				// right edge rather than the left.
				photoIcon.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
				photoIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("photo"));
				planAppStackLayout.Children.Add(photoIcon);
				imageCount.SetBinding(Label.TextProperty, "ImagesCount");
				imageCount.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 5.0, 0.0));
				imageCount.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
				imageCount.SetValue(Label.FontSizeProperty, 10.0);
				planAppStackLayout.Children.Add(imageCount);
				bookmarked.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
				bookmarked.SetValue(VisualElement.WidthRequestProperty, 15.0);
				bookmarked.SetValue(VisualElement.HeightRequestProperty, 15.0);
				// The trigger reads the item's isBookmark value and compares it with the string
				// "false"; when they match, the hollow star is shown.
				notBookmarkedTrigger.Binding = new Binding("isBookmark");
				notBookmarkedTrigger.Value = "false";
				Setter notBookmarkedSetter = new Setter();
				notBookmarkedSetter.Property = Image.SourceProperty;
				notBookmarkedSetter.Value = ImageSource.FromFile("starnot.png");
				notBookmarkedTrigger.Setters.Add(notBookmarkedSetter);
				bookmarked.Triggers.Add(notBookmarkedTrigger);
				bookmarkedTrigger.Binding = new Binding("isBookmark");
				// If isBookmark matches neither "true" nor "false", for example when it is null,
				// no setter applies and the star image stays empty.
				bookmarkedTrigger.Value = "true";
				Setter bookmarkedSetter = new Setter();
				bookmarkedSetter.Property = Image.SourceProperty;
				bookmarkedSetter.Value = ImageSource.FromFile("star.png");
				bookmarkedTrigger.Setters.Add(bookmarkedSetter);
				bookmarked.Triggers.Add(bookmarkedTrigger);
				planAppStackLayout.Children.Add(bookmarked);
				horizontalLayout.Children.Add(planAppStackLayout);
				// The row is set as the frame's content, and the frame becomes the cell's view
				// below, completing the Frame, row, columns nesting.
				frame.SetValue(ContentView.ContentProperty, horizontalLayout);
				viewCell.View = frame;
				return viewCell;
			}
		}
	}
}
