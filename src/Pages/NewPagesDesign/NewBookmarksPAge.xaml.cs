/*
 * Builds an expandable tree of bookmark folders and studies from GetDataFromBackend, and handles
 * taps and long presses on it. After every change the tree is rebuilt from the root id "-1".
 * Folders and studies are drawn as nested layouts, and the event handlers later walk that shape
 * with Parent casts and child indexes, so the builders and the handlers must agree on it. A click
 * opens a folder or the study viewer, and a long press shows an action bar. Choosing copy or cut
 * records the item in shared fields, and the next long press on a folder or on the root layout
 * asks for confirmation and sends the copy or move.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Dialogs;
using Dorrano.Interfaces;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewBookmarksPAge : ContentPage
	{
		/// <summary>
		/// Scratch results of the latest GetBookmarks call. The two builder methods read these
		/// instead of taking parameters, so each fetch must assign both just before building. Any
		/// later fetch, such as the duplicate-name check in a move, replaces them.
		/// </summary>
		Folder[] folders;
		Study[] studies;
		Command command;
		/// <summary>
		/// iscopyorcut marks a copy or move that is waiting for a target, and iscut says which of
		/// the two it is. isthereactionOpen stops a second folder action bar from opening while one
		/// is shown.
		/// </summary>
		Boolean iscopyorcut = false,iscut=false, isthereactionOpen;
		/// <summary>
		/// The row picked for copy or move. Its objectid and isfolder are what the backend calls
		/// send, and handlers compare against it so an item cannot be dropped onto itself.
		/// </summary>
		CustomStackBookMark selectedfileTocopyorcut;
		NewMasterDetailsPage mainDetailPage;

		public NewBookmarksPAge(NewMasterDetailsPage mainDetailPage)
		{
			InitializeComponent();
			this.mainDetailPage = mainDetailPage;
			command = new Command(getItemsData);
			// Draws the root level at once so the page opens populated. Throughout this page, "-1"
			// is the id the backend calls use for the main folder.
			get_folderchild("-1");
			// A long press on the root layout either drops a pending copy or move into the main
			// folder or opens the add-folder dialog.
			main_booklayout.LongPressActivated += Main_booklayout_LongPressActivated;
			TapGestureRecognizer tapgesture = new TapGestureRecognizer();
			tapgesture.Tapped += (sender, e) =>
			{
				//add_folder
				Device.BeginInvokeOnMainThread(() => {
					// The popup push runs on the UI thread, and the dialog receives the target id
					// "-1" and this page.
					PopupNavigation.Instance.PushAsync(new AddFolderDialog("-1",this));
				});
			};
			add_folder_main.GestureRecognizers.Add(tapgesture);
		}
		/// <summary>
		/// Only non-click events act on the root layout, so a plain tap on the background does
		/// nothing.
		/// </summary>
		private async void Main_booklayout_LongPressActivated(object sender, ClickedEventArg e)
		{
			if (!e.type.Equals("click"))
			{
				if (iscopyorcut)
				{
					// Move into the root. The root's folders are fetched to see whether one has
					// the same name as the selected item. On a clash the user must accept
					// replacement and cutNodeBookmark is sent with flag "1"; otherwise it is sent
					// with "0".
					if (iscut)
					{

						bool status = await mainDetailPage.DisplayAlert("Move to 'Main Folder'", "Do you want to move file here ?", "Ok", "No");
						if (status)
						{
							// This overwrites the shared folders and studies buffers; the reload
							// in getItemsData refills them afterwards.
							AllBookMarks bookMarks = GetDataFromBackend.GetBookmarks("-1");
							folders = bookMarks.Folders;
							studies = bookMarks.Studys;
							int isexist = 0;
							for (int i = 0; i < folders.Length; i++)
							{
								// The name match is exact and case-sensitive on the display text.
								// For a selected study, foldername is never assigned in this page.
								if (folders[i].text.Equals(selectedfileTocopyorcut.foldername))
								{
									isexist = 1;
									break;
								}
							}
							if (isexist == 1)
							{
								bool status1 = await this.DisplayAlert("This will be replaced", "Are you sure?", "OK", "Cancel");
								if (status1)
								{
									GetDataFromBackend.cutNodeBookmark("-1", selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString(), isexist.ToString());
									getItemsData();
								}
							}
							else
							{
								GetDataFromBackend.cutNodeBookmark("-1", selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString(), isexist.ToString());
								getItemsData();
							}
							// The pending selection is cleared even when the replace prompt is
							// refused, so a declined overwrite also ends the move without a
							// backend call.
							iscopyorcut = false;
							selectedfileTocopyorcut = null;
						}
					}
					else
					{
						bool status = await mainDetailPage.DisplayAlert("Copy to 'Main Folder'", "Do you want to copy file here ?", "Ok", "No");

						if (status)
						{
							// Copy needs no name check. It sends the target id, the source id and
							// the isfolder flag (1 for a folder, 0 for a study), then reloads the
							// tree.
							GetDataFromBackend.copyNodeBookmark("-1", selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString());
							getItemsData();
							iscopyorcut = false;
							selectedfileTocopyorcut = null;
						}
					}
				}
				else
				{
					// With nothing pending, a long press on the root background offers to create a
					// folder at the root.
					Device.BeginInvokeOnMainThread(() =>
					{
						PopupNavigation.Instance.PushAsync(new AddFolderDialog("-1",this));
					});
				}


			}
		}

		/// <summary>
		/// Full refresh: empties the root layout and rebuilds only the top level. Every expanded
		/// folder collapses, and all per-row state (isopen, action bars, highlight) is lost, so
		/// isthereactionOpen is reset to match.
		/// </summary>
		public void getItemsData()
		{
			main_booklayout.Children.Clear();
			get_folderchild("-1");
			isthereactionOpen = false;
		}

		/// <summary>
		/// Fetches the children of root_id and draws them. With no bookMark it fills
		/// main_booklayout as the root level; otherwise it draws them under the given folder row.
		/// </summary>
		private void get_folderchild(String root_id, CustomStackBookMark bookMark = null)
		{
			if (bookMark == null)
			{
				Label blanklabel = new Label
				{
					Text = "No result found",
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				AllBookMarks bookMarks = GetDataFromBackend.GetBookmarks(root_id);
				// An empty root shows a single "No result found" label and nothing else.
				if (bookMarks.Folders.Count() == 0 && bookMarks.Studys.Count() == 0)
				{
					main_booklayout.Children.Add(blanklabel);
					return;
				}
				else
				{
					if (main_booklayout.Children.Contains(blanklabel))
					{
						main_booklayout.Children.Clear();
					}
					folders = bookMarks.Folders;
					studies = bookMarks.Studys;
					// Giving the root layout objectid -1 makes each top-level folder's parentid
					// "-1". That value is what sends the row straight into main_booklayout in
					// addfolders_tolayout.
					main_booklayout.objectid = -1;
					addfolders_tolayout(main_booklayout, true);
					addstudies_tolayout(main_booklayout, true);
				}


			}
			else
			{
				// Subfolder case: no empty-state label is drawn, so a folder with no contents
				// expands to nothing.
				AllBookMarks bookMarks = GetDataFromBackend.GetBookmarks(root_id);
				folders = bookMarks.Folders;
				studies = bookMarks.Studys;
				addfolders_tolayout(bookMark, false);
				addstudies_tolayout(bookMark, false);
			}
		}

		/// <summary>
		/// Collapses a folder by trimming the row's Parent container from the end. It keeps the row
		/// at index 0, or keeps the first two children when index 0 is a plain StackLayout.
		/// Example: a container holding the row, one subfolder card, and a study's separator and
		/// wrapper has 4 children; indices 3 down to 1 are removed, leaving only the row.
		/// </summary>
		private void reomve_folderchild(CustomStackBookMark bookMark)
		{
			CustomStackBookMark parentstack = bookMark.Parent as CustomStackBookMark;
			// GetType() equality matches only a plain StackLayout, not any subclass of it.
			if (parentstack.Children[0].GetType() == typeof(StackLayout))
			{
				// Removing from the end down keeps the indexes of the children still to be visited
				// unchanged.
				for (int i = parentstack.Children.Count - 1; i > 1; i--)
				{
					parentstack.Children.Remove(parentstack.Children[i]);
				}
			}
			else
			{
				for (int i = parentstack.Children.Count - 1; i > 0; i--)
				{
					parentstack.Children.Remove(parentstack.Children[i]);
				}
			}
		}

		/// <summary>
		/// Draws one card per entry in the shared folders array. Each card nests Frame &gt; frame3
		/// (horizontal) &gt; frame2 (vertical) &gt; objectsframe1 (icon, name, arrow). The handlers
		/// reach the bar and the card by walking Parent up from objectsframe1, so this nesting must
		/// stay as it is.
		/// </summary>
		private void addfolders_tolayout(CustomStackBookMark add_to_folder, Boolean ismain)
		{
			for (int i = 0; i < folders.Length; i++)
			{
				//frame2
				CustomStackBookMark frame2 = new CustomStackBookMark
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};

				//frame3
				CustomStackBookMark frame3 = new CustomStackBookMark
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};

				//objectsframe1
				CustomStackBookMark objectsframe1 = new CustomStackBookMark
				{
					Orientation = StackOrientation.Horizontal,
					Margin = 10,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					isopen = false,

				};


				Image folderimage = new Image
				{
					Source = "folder",
					HeightRequest = 17,
					WidthRequest = 17,
					HorizontalOptions = LayoutOptions.Start
				};

				Label foldername = new Label
				{
					Text = folders[i].text,
					Margin = new Thickness { Left = 8 },
					FontSize = 15,
					TextColor = Color.FromHex("#1F3853"),
					VerticalOptions = LayoutOptions.Center
				};

				Image down_child = new Image
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Source = "arrow.png",
					HeightRequest = 10,
					WidthRequest = 10,
					Margin = new Thickness { Top = 2 },
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				// Child order matters: the handlers fetch the arrow as Children[2], so the icon
				// and name must stay at indexes 0 and 1.
				objectsframe1.Children.Add(folderimage);
				objectsframe1.Children.Add(foldername);
				objectsframe1.haschild = folders[i].children;
				objectsframe1.Children.Add(down_child);
				// Folders without children hide the arrow, but it still sits at index 2, so the
				// index lookups keep working.
				if (!folders[i].children) { down_child.IsVisible = false; }

				// objectid drives expansion and the backend calls. parentid is the id of the
				// layout this row is drawn under. foldername feeds the confirmation titles and the
				// duplicate-name check.
				objectsframe1.objectid = folders[i].id;
				objectsframe1.parentid = add_to_folder.objectid.ToString();
				objectsframe1.isfolder = 1;
				objectsframe1.foldername = folders[i].text;

				// Folder rows use the folder handler; study rows use
				// Parent_obj_LongPressActivated.
				objectsframe1.LongPressActivated += Objectstack_file_LongPressActivated;

				Frame childframe = new Frame
				{
					BackgroundColor = Color.FromHex("#F7F7FB"),
					HasShadow = false,
					Margin = 5,
					CornerRadius = 5,
					Padding = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BorderColor = Color.FromHex("#DFE3E6")
				};

				frame2.Children.Add(objectsframe1);
				frame3.Children.Add(frame2);
				childframe.Content = frame3;

				// Top-level cards go straight into the root layout. Nested cards go into the
				// clicked row's Parent, the vertical frame2, so they stack below that row inside
				// the same card. For example, expanding folder 12 gives its children parentid "12"
				// and appends them after it.
				if (objectsframe1.parentid.Equals("-1"))
				{
					add_to_folder.Children.Add(childframe);
				}
				else
				{
					((CustomStackBookMark)add_to_folder.Parent).Children.Add(childframe);
				}
			}
		}

		/// <summary>
		/// Draws one row per entry in the shared studies array, each wrapped in its own plain
		/// StackLayout that later hosts the action bar. ismain chooses plain rows appended to
		/// add_to_folder, or indented and styled rows appended to the folder row's Parent.
		/// </summary>
		private void addstudies_tolayout(CustomStackBookMark add_to_folder, Boolean ismain)
		{
			if (ismain)
			{
				for (int i = 0; i < studies.Length; i++)
				{
					//objectsframe2
					CustomStackBookMark objectsframe2 = new CustomStackBookMark
					{
						Orientation = StackOrientation.Horizontal,
						Margin = 10,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
					};

					Image file = new Image
					{
						Source = "sheet",
						HeightRequest = 17,
						WidthRequest = 17,
						HorizontalOptions = LayoutOptions.Start
					};

					//stacklayoutverticalmain
					StackLayout stacklayoutverticalmain = new StackLayout { Orientation = StackOrientation.Vertical };
					var system = new Label
					{
						Text = studies[i].System,
					};
					var pathology = new Label
					{
						Text = studies[i].Pathology,
					};
					var diagnosis = new Label
					{
						Text = studies[i].Diagnosis,

					};
					stacklayoutverticalmain.Children.Add(system);
					stacklayoutverticalmain.Children.Add(pathology);
					stacklayoutverticalmain.Children.Add(diagnosis);


					//stacklayouthorizontalmain
					StackLayout stacklayouthorizontalmain = new StackLayout { Orientation = StackOrientation.Vertical };
					var modality = new Label
					{
						Text = studies[i].Modality,
					};

					var approvallevel = new Label
					{
						Text = studies[i].ApprovalLevel,
					};
					stacklayouthorizontalmain.Children.Add(modality);
					stacklayouthorizontalmain.Children.Add(approvallevel);

					objectsframe2.Children.Add(file);
					objectsframe2.Children.Add(stacklayoutverticalmain);
					objectsframe2.Children.Add(stacklayouthorizontalmain);

					objectsframe2.isfolder = 0;
					// objectid and stac_num both hold the study id. Delete sends stac_num, copy
					// and move send objectid, and the viewer URL uses caseid.
					objectsframe2.objectid = Convert.ToInt32(studies[i].id);
					objectsframe2.stac_num = Convert.ToInt32(studies[i].id);
					objectsframe2.caseid = studies[i].ObjectID;


					objectsframe2.LongPressActivated += Parent_obj_LongPressActivated;

					StackLayout viewerslayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
					viewerslayout.Children.Add(objectsframe2);
					add_to_folder.Children.Add(viewerslayout);
				}
			}
			else
			{
				// Nested studies go into the clicked folder row's vertical container, like nested
				// folders, so collapsing trims them too. Indentation grows from the clicked row: a
				// folder row has Margin.Left 10, so its studies get Left 18.
				CustomStackBookMark customStackBookMark = add_to_folder.Parent as CustomStackBookMark;

				for (int i = 0; i < studies.Length; i++)
				{
					// A one-unit grey separator is added before each nested study as its own
					// child, so each study adds two children to the container.
					StackLayout stacklayout1 = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 1, BackgroundColor = Color.LightGray };
					//objectsframe2
					CustomStackBookMark objectsframe2 = new CustomStackBookMark
					{
						Orientation = StackOrientation.Horizontal,
						Margin = new Thickness { Left = add_to_folder.Margin.Left + 8, Top = 10, Right = add_to_folder.Margin.Right + 8, Bottom = 10 },
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
					};

					Image file = new Image
					{
						VerticalOptions = LayoutOptions.StartAndExpand,
						Source = "sheet",
						HeightRequest = 14,
						WidthRequest = 14,
						Margin = new Thickness { Top = 3 },
						HorizontalOptions = LayoutOptions.Start
					};

					//stacklayoutverticalmain
					StackLayout stacklayoutverticalmain = new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness { Left = 3 }, VerticalOptions = LayoutOptions.StartAndExpand };
					var system = new Label
					{
						Text = studies[i].System,
						FontSize = 13,
						TextColor = Color.FromHex("#1F3954")
					};
					var pathology = new Label
					{
						Text = studies[i].Pathology,
						FontSize = 10,
						TextColor = Color.Gray,
					};
					var diagnosis = new Label
					{
						Text = studies[i].Diagnosis,
						FontSize = 10,
						TextColor = Color.Gray

					};
					stacklayoutverticalmain.Children.Add(system);
					stacklayoutverticalmain.Children.Add(pathology);
					stacklayoutverticalmain.Children.Add(diagnosis);


					//stacklayouthorizontalmain
					StackLayout stacklayouthorizontalmain = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
					var modality = new Label
					{
						Text = studies[i].Modality,
						FontSize = 10,
						TextColor = Color.FromHex("#0A9C8F")
					};

					var approvallevel = new Label
					{
						Text = studies[i].ApprovalLevel,
						FontSize = 10,
						TextColor = Color.FromHex("#0A9C8F"),
					};
					stacklayouthorizontalmain.Children.Add(modality);
					stacklayouthorizontalmain.Children.Add(approvallevel);

					objectsframe2.Children.Add(file);
					objectsframe2.Children.Add(stacklayoutverticalmain);
					objectsframe2.Children.Add(stacklayouthorizontalmain);
					customStackBookMark.Children.Add(stacklayout1);

					objectsframe2.LongPressActivated += Parent_obj_LongPressActivated;
					objectsframe2.isfolder = 0;

					objectsframe2.objectid = Convert.ToInt32(studies[i].id);
					objectsframe2.stac_num = Convert.ToInt32(studies[i].id);
					objectsframe2.caseid = studies[i].ObjectID;

					StackLayout viewerslayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
					viewerslayout.Children.Add(objectsframe2);
					customStackBookMark.Children.Add(viewerslayout);
				}
			}
		}


		/// <summary>
		/// Handles study rows. A click opens the study viewer, or cancels the highlight if this row
		/// is the one picked for copy or move. A long press shows a copy/cut/delete bar over the
		/// row. Only this row's own isactions_visible is checked here, not isthereactionOpen.
		/// </summary>
		private void Parent_obj_LongPressActivated(object sender, ClickedEventArg e)
		{
			CustomStackBookMark customStackframe = (CustomStackBookMark)sender;
			if (e.type.Equals("click"))
			{
				if (customStackframe.isactions_visible)
				{
					// A click on a row with its bar shown acts only when this row is the selected
					// item; the stac_num comparison matches study ids.
					if (selectedfileTocopyorcut != null && selectedfileTocopyorcut.stac_num == customStackframe.stac_num)
					{
						customStackframe.isactions_visible = false;
						isthereactionOpen = false;
						// x is the row's wrapping StackLayout; the bar, when present, sits at
						// index 0 before the row.
						StackLayout x = (StackLayout)customStackframe.Parent;
						// Copy and cut have already taken the action bar away.
						if (x.Children[0] != customStackframe)
							x.Children.Remove(x.Children[0]);
						// Clears the teal highlight that copy or cut put on the wrapper.
						x.BackgroundColor = Color.Transparent;
					}

				}
				else
				{
					// The viewer URL is built from the stored server address and the row's caseid,
					// and the page is pushed on the main detail page's navigation stack.
					WebView webview = new WebView
					{
						Source = new Uri("http://" + global::Dorrano.Data.SharedPrefrencePackage.SharedPrefrenses.getAddress() + "/dorraNo/Viewer.aspx?viewer=Classify&studyId=" + customStackframe.caseid + "&pid=administrator")
					};
					ContentPage viewpage = new ContentPage { Content = webview };
					// On Android the navigation bar is hidden for the viewer page.
					if (Device.RuntimePlatform == Device.Android)
						NavigationPage.SetHasNavigationBar(viewpage, false);
					mainDetailPage.Navigation.PushAsync(viewpage);
				}
			}
			else if (!customStackframe.isactions_visible)
			{
				customStackframe.isactions_visible = true;
				isthereactionOpen = true;



				Image copy = new Image
				{
					Source = "copy",
					HorizontalOptions = LayoutOptions.StartAndExpand,
					HeightRequest = 17,
					WidthRequest = 17,
					Margin = new Thickness { Left = 5 }
				};

				TapGestureRecognizer tapgesturecopy = new TapGestureRecognizer();
				// Copy removes the bar at index 0, tints the wrapper teal as the selection mark
				// and records this row. The actual copy happens on the next long press on a folder
				// or the root.
				tapgesturecopy.Tapped += (on, ex) =>
				{
					iscut = false;
					DependencyService.Get<InterfaceToast>().ShowMessage("Select a folder to copy to ");
					StackLayout x = (StackLayout)customStackframe.Parent;
					x.Children.Remove(x.Children[0]);
					x.BackgroundColor = Color.FromHex("#0A9C8F");
					iscopyorcut = true;
					selectedfileTocopyorcut = customStackframe;
				};

				copy.GestureRecognizers.Add(tapgesturecopy);

				Image cut = new Image
				{
					Source = "cut",
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HeightRequest = 15,
					WidthRequest = 15
				};

				TapGestureRecognizer tapgesturecut = new TapGestureRecognizer();
				// Cut follows the same steps with iscut set, so the later drop sends a move
				// instead of a copy.
				tapgesturecut.Tapped += (on, ex) =>
				{
					iscut = true;
					DependencyService.Get<InterfaceToast>().ShowMessage("Select a folder to move to ");
					StackLayout x = (StackLayout)customStackframe.Parent;
					x.Children.Remove(x.Children[0]);
					x.BackgroundColor = Color.FromHex("#0A9C8F");
					iscopyorcut = true;
					selectedfileTocopyorcut = customStackframe;
				};
				cut.GestureRecognizers.Add(tapgesturecut);

				Image delete = new Image
				{
					Source = "deletefolder",
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HeightRequest = 15,
					WidthRequest = 15
				};

				TapGestureRecognizer tapgesturedelete = new TapGestureRecognizer();
				// Delete asks first, then sends stac_num with isfolder 0. Only a "1" response
				// reloads the tree; any other response leaves the view as it is. Cancelling clears
				// any pending copy or move.
				tapgesturedelete.Tapped += async (on, ex) =>
				{
					bool status = await mainDetailPage.DisplayAlert("Delete folder", "Are you sure ? ", "Yes", "No");

					if (status)
					{

						Guid idofbookmark = customStackframe.Id;
						String isfolder = customStackframe.isfolder.ToString();
						String responce = GetDataFromBackend.deleteNodeBookMark(customStackframe.stac_num.ToString(), customStackframe.isfolder.ToString());
						if (responce.Equals("1"))
						{
							getItemsData();
						}
					}
					else
					{
						iscopyorcut = false;
						selectedfileTocopyorcut = null;
						isthereactionOpen = false;
					}
				};
				delete.GestureRecognizers.Add(tapgesturedelete);

				// The bar is 40 high. Spacing -40 on the wrapper pulls the next child up by that
				// height, so the bar and row overlap instead of stacking. The bar goes in at index
				// 0, which is what the copy and cut handlers remove.
				StackLayout actionsstack = new StackLayout { HeightRequest = 40, WidthRequest = 200, Orientation = StackOrientation.Horizontal, BackgroundColor = Color.FromHex("#0A9C8F"), HorizontalOptions = LayoutOptions.End };
				actionsstack.Children.Add(copy);
				actionsstack.Children.Add(cut);
				actionsstack.Children.Add(delete);

				StackLayout actionlayout = (StackLayout)customStackframe.Parent;
				actionlayout.Spacing = -40;
				actionlayout.Children.Insert(0, actionsstack);
				customStackframe.isactions_visible = true;
			}
		}

		/// <summary>
		/// Handles folder rows. The row's Parent is frame2, its grandparent is frame3, which holds
		/// the action bar as child 1, and the Frame above that carries the highlight colour. A
		/// click expands, collapses or dismisses the bar; a long press opens the bar or drops a
		/// pending copy or move into this folder.
		/// </summary>
		private async void Objectstack_file_LongPressActivated(object sender, ClickedEventArg e)
		{
			CustomStackBookMark customStacklayout = sender as CustomStackBookMark;
			if (e.type.Equals("click"))
			{
				if (!customStacklayout.isactions_visible)
				{
					// For a folder with children, a click toggles. On open the arrow turns to 180
					// and the children load; on close it turns back to 0 and the container is
					// trimmed. isopen is flipped before either step.
					if (customStacklayout.haschild)
					{
						Image image = customStacklayout.Children[2] as Image;
						if (customStacklayout.isopen)
						{
							customStacklayout.isopen = !customStacklayout.isopen;
							image.RotateTo(0, 70);
							reomve_folderchild(customStacklayout);
						}
						else
						{
							customStacklayout.isopen = !customStacklayout.isopen;
							image.RotateTo(180,70); ;
							get_folderchild(customStacklayout.objectid.ToString(), customStacklayout);
						}
					}
					else
					{
						// A folder reported without children still fetches its contents on every
						// click, and isopen is not changed here.
						get_folderchild(customStacklayout.objectid.ToString(), customStacklayout);
					}
				}
				else if (iscopyorcut)
				{
					// While a copy or move is pending, clicks on other folders still expand and
					// collapse them so the user can browse to a target. Here the arrow animations
					// are awaited before the tree changes.
					if (selectedfileTocopyorcut.objectid != customStacklayout.objectid)
					{
						if (customStacklayout.haschild)
						{
							Image image = customStacklayout.Children[2] as Image;
							if (customStacklayout.isopen)
							{
								customStacklayout.isopen = !customStacklayout.isopen;
								await image.RotateTo(0, 70);
								reomve_folderchild(customStacklayout);
							}
							else
							{
								customStacklayout.isopen = !customStacklayout.isopen;
								await image.RotateTo(180, 70);
								get_folderchild(customStacklayout.objectid.ToString(), customStacklayout);
							}

						}
					}
					else if (customStacklayout.isactions_visible)
					{
						// Clicking the selected folder itself cancels the selection. Here frame3
						// holds the row's frame2 and objectsframe1 holds frame3, so childframe is
						// the card whose teal tint is reset. Copy or cut already removed the bar,
						// and the arrow is shown again.
						CustomStackBookMark frame3 = (CustomStackBookMark)customStacklayout.Parent;
						CustomStackBookMark objectsframe1 = (CustomStackBookMark)frame3.Parent;
						Frame childframe = (Frame)objectsframe1.Parent;
						childframe.BackgroundColor = Color.FromHex("#F7F7FB");
						iscopyorcut = false;
						customStacklayout.isactions_visible = false;
						isthereactionOpen = false;
						((Image)customStacklayout.Children[2]).IsVisible = true;
					}
				}
				else
				{

					// With the bar open and nothing pending, a click closes it. The bar is child 1
					// of frame3 and is removed, and the arrow comes back.
					customStacklayout.isactions_visible = false;
					isthereactionOpen = false;
					if (customStacklayout.haschild)
					{
						Image image = customStacklayout.Children[2] as Image;
						image.IsVisible = true;
					}
					CustomStackBookMark frame3 = (CustomStackBookMark)customStacklayout.Parent;
					CustomStackBookMark objectsframe1 = (CustomStackBookMark)frame3.Parent;
					objectsframe1.Children.Remove(objectsframe1.Children[1]);
				}
			}
			else
			{
				// A long press is ignored on an open folder, so the bar and the drop target work
				// only on collapsed rows.
				if (customStacklayout.isopen == false)
				{
					// isthereactionOpen allows one folder bar at a time across the tree. It is
					// cleared by getItemsData, by closing a bar, or by ending a copy or move.
					if (!customStacklayout.isactions_visible && !isthereactionOpen)
					{
						isthereactionOpen = true;
						customStacklayout.isactions_visible = true;
						// The arrow is hidden while the bar is shown and restored when the bar is
						// closed or the selection is cancelled.
						Image image = customStacklayout.Children[2] as Image;
						image.IsVisible = false;
						CustomStackBookMark actionlayout = customStacklayout.Parent as CustomStackBookMark;
						CustomStackBookMark actionlayout1 = (CustomStackBookMark)customStacklayout.Parent;
						// actionlayout ends up as frame3. Making it vertical with spacing -40 puts
						// the 40-high bar in as child 1, pulled up over the row.
						actionlayout = (CustomStackBookMark)actionlayout1.Parent;
						actionlayout.Orientation = StackOrientation.Vertical;
						actionlayout.Spacing = -40;
						StackLayout actionsstack = new StackLayout { HeightRequest = 40, WidthRequest = 200, Orientation = StackOrientation.Horizontal, BackgroundColor = Color.FromHex("#0A9C8F"), HorizontalOptions = LayoutOptions.End };
						Image copy = new Image
						{
							Source = "copy",
							HorizontalOptions = LayoutOptions.StartAndExpand,
							HeightRequest = 17,
							WidthRequest = 17,
							Margin = new Thickness { Left = 5 }
						};

						TapGestureRecognizer tapgesturecopy = new TapGestureRecognizer();
						// Copy removes the bar from frame3, tints the card teal and records this
						// folder as the source. Nothing is sent until a target is long-pressed.
						tapgesturecopy.Tapped += (x, ex) =>
						{
							iscut = false;
							iscopyorcut = true;
							DependencyService.Get<InterfaceToast>().ShowMessage("Select a folder to copy to ");
							CustomStackBookMark frame4 = (CustomStackBookMark)customStacklayout.Parent;
							CustomStackBookMark objectsframe2 = (CustomStackBookMark)frame4.Parent;
							objectsframe2.Children.Remove(actionlayout.Children[1]);
							Frame frame1 = (Frame)objectsframe2.Parent;
							frame1.BackgroundColor = Color.FromHex("#0A9C8F");
							selectedfileTocopyorcut = customStacklayout;
						};
						copy.GestureRecognizers.Add(tapgesturecopy);

						Image cut = new Image
						{
							Source = "cut",
							HorizontalOptions = LayoutOptions.CenterAndExpand,
							HeightRequest = 15,
							WidthRequest = 15
						};

						TapGestureRecognizer tapgesturecut = new TapGestureRecognizer();
						// Same as copy but with iscut set, so the drop becomes a move with the
						// duplicate-name check.
						tapgesturecut.Tapped += (wi, er) =>
						{
							iscut = true;
							iscopyorcut = true;
							DependencyService.Get<InterfaceToast>().ShowMessage("Select a folder to move to ");
							CustomStackBookMark frame5 = (CustomStackBookMark)customStacklayout.Parent;
							CustomStackBookMark objectsframe3 = (CustomStackBookMark)frame5.Parent;
							objectsframe3.Children.Remove(actionlayout.Children[1]);
							Frame frame2 = (Frame)objectsframe3.Parent;
							frame2.BackgroundColor = Color.FromHex("#0A9C8F");
							selectedfileTocopyorcut = customStacklayout;
						};
						cut.GestureRecognizers.Add(tapgesturecut);

						Image delete = new Image
						{
							Source = "deletefolder",
							HorizontalOptions = LayoutOptions.CenterAndExpand,
							HeightRequest = 15,
							WidthRequest = 15
						};

						TapGestureRecognizer tapgesturedelete = new TapGestureRecognizer();
						// Delete sends the folder's objectid with isfolder 1 and reloads the tree
						// only on a "1" response. Unlike the study version, cancelling leaves the
						// bar and the state unchanged.
						tapgesturedelete.Tapped += async (wx, sw) =>
						{
							bool status = await mainDetailPage.DisplayAlert("Delete folder", "Are you sure ? ", "Yes", "No");

							if (status)
							{
								int idofbookmark = customStacklayout.objectid;
								String isfolder = customStacklayout.isfolder.ToString();
								String responce = GetDataFromBackend.deleteNodeBookMark(customStacklayout.objectid.ToString(), customStacklayout.isfolder.ToString());
								if (responce.Equals("1"))
								{
									getItemsData();
								}
							}
						};
						delete.GestureRecognizers.Add(tapgesturedelete);

						Image edit = new Image
						{
							Source = "editefolder",
							HorizontalOptions = LayoutOptions.EndAndExpand,
							HeightRequest = 15,
							WidthRequest = 15,
							Margin = new Thickness { Right = 5 }
						};

						TapGestureRecognizer tapgestureedit = new TapGestureRecognizer();
						tapgestureedit.Tapped += (s, eg) =>
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								// The rename dialog gets the parent id, the folder id, the current
								// name and this page.
								PopupNavigation.Instance.PushAsync(new UpdateFolderNameDialog(customStacklayout.parentid.ToString(), customStacklayout.objectid.ToString(), customStacklayout.foldername,this));
							});
						};
						edit.GestureRecognizers.Add(tapgestureedit);

						Image create_folder = new Image
						{
							Source = "addfolderbookmark",
							HorizontalOptions = LayoutOptions.EndAndExpand,
							HeightRequest = 15,
							WidthRequest = 15,
							Margin = new Thickness { Right = 5 }
						};

						TapGestureRecognizer tapgurecreatefolder = new TapGestureRecognizer();
						tapgurecreatefolder.Tapped += (s, eg) =>
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								// The new folder is created under this folder's id.
								PopupNavigation.Instance.PushAsync(new AddFolderDialog(customStacklayout.objectid.ToString(),this));
							});
						};
						create_folder.GestureRecognizers.Add(tapgurecreatefolder);

						actionsstack.Children.Add(copy);
						actionsstack.Children.Add(cut);
						actionsstack.Children.Add(delete);
						actionsstack.Children.Add(edit);
						actionsstack.Children.Add(create_folder);
						actionlayout.Children.Add(actionsstack);
					}
					else if (iscopyorcut)
					{
						// Copy into this folder. Dropping onto the source itself shows a toast and
						// sends nothing. Every outcome, including a declined prompt, clears the
						// pending selection and reloads the tree.
						if (iscut == false)
						{
							bool status = await mainDetailPage.DisplayAlert("Copy to '" + customStacklayout.foldername + "'", "Do you want to copy file here ?", "Ok", "No");

							if (status)
							{
								if (customStacklayout != selectedfileTocopyorcut)
								{
									String responce = GetDataFromBackend.copyNodeBookmark(customStacklayout.objectid.ToString(), selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString());
									getItemsData();
									iscopyorcut = false;
									selectedfileTocopyorcut = null;
									isthereactionOpen = false;
								}
								else
								{
									DependencyService.Get<InterfaceToast>().ShowMessage("Can not copy here");
									iscopyorcut = false;
									selectedfileTocopyorcut = null;
									isthereactionOpen = false;
									getItemsData();
								}
							}
							else
							{
								iscopyorcut = false;
								selectedfileTocopyorcut = null;
								isthereactionOpen = false;
								getItemsData();
							}
						}
						else
						{
							// Move into this folder. The target's subfolders are fetched to find a
							// name equal to the source's foldername. A clash needs a second
							// confirmation and sends flag "1"; otherwise "0" is sent. A declined
							// first prompt clears the selection without reloading.
							bool status = await mainDetailPage.DisplayAlert("Move to '" + customStacklayout.foldername + "'", "Do you want to move file here ?", "Ok", "No");


							if (status)
							{
								if (customStacklayout != selectedfileTocopyorcut)
								{
									AllBookMarks bookMarks = GetDataFromBackend.GetBookmarks(customStacklayout.objectid.ToString());
									folders = bookMarks.Folders;
									studies = bookMarks.Studys;
									int isexist = 0;
									for (int i = 0; i < folders.Length; i++)
									{
										if (folders[i].text.Equals(selectedfileTocopyorcut.foldername))
										{
											isexist = 1;
											break;
										}
									}
									if (isexist == 1)
									{
										bool status1 = await this.DisplayAlert("This will be replaced", "Are you sure?", "OK", "Cancel");
										if (status1)
										{
											GetDataFromBackend.cutNodeBookmark(customStacklayout.objectid.ToString(), selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString(), isexist.ToString());
											getItemsData();
										}
									}
									else
									{
										GetDataFromBackend.cutNodeBookmark(customStacklayout.objectid.ToString(), selectedfileTocopyorcut.objectid.ToString(), selectedfileTocopyorcut.isfolder.ToString(), isexist.ToString());
										getItemsData();
									}
									// The selection is cleared even when the replace prompt is
									// refused, ending the move without any backend call.
									iscopyorcut = false;
									selectedfileTocopyorcut = null;
									isthereactionOpen = false;
								}
								else
								{
									DependencyService.Get<InterfaceToast>().ShowMessage("Con not move to same place");
									iscopyorcut = false;
									selectedfileTocopyorcut = null;
									isthereactionOpen = false;
									getItemsData();
								}
							}
							else
							{
								iscopyorcut = false;
								selectedfileTocopyorcut = null;
								isthereactionOpen = false;
							}
						}
					}
				}
			}


		}

	}
}
