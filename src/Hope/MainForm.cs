/*
 * Main window of a room-reservation planner: it hosts the calendar view and the
 * arriving/leaving-today strip, and wires the menus and toolbar to list, edit, report, print, save
 * and export actions. Startup runs in OnLoad, not the constructor: configuration, license
 * location, database backup and update, and the translator come first, then the controls are
 * built, translated, filled, given defaults and wired to events. Whether the database is reachable
 * is read once and decides whether the two views are shown or replaced by an error label. A
 * one-shot timer started at the end of loading shows the trial and welcome dialogs afterwards.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Dradavex.Actions;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Launcher;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Logging;
using Dradavex.Security;
using Dradavex.View.Controls.Custom;

using Action = System.Action;

namespace Dradavex.Hope
{
	/// <summary>
	/// Window position, size, maximized state and calendar-lock state are restored from Config at
	/// load and written back to it as they change.
	/// </summary>
	public class MainForm: Form
	{
		/// <summary>
		/// Longest error text, in characters, shown in the toolbar error button before it is cut
		/// and given an ellipsis.
		/// </summary>
		private const int MaximumErrorMessageLengthInToolbar = 15;

		private IContainer components;
		private VisualCalendarRenderer ucPlannerControl;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuManagement;
		private ToolStripMenuItem mnuFileExit;
		private ToolStripMenuItem mnuHelp;
		private ToolStripMenuItem mnuHelpHelp;
		private ToolStripMenuItem mnuHelpAbout;
		private ToolStripMenuItem mnuTools;
		private ToolStripMenuItem mnuToolsLanguage;
		private ToolStripMenuItem mnuToolsOptions;
		private ToolStripMenuItem mnuManagementGuests;
		private ToolStripMenuItem mnuManagementRooms;
		private ToolStripMenuItem mnuManagementReservations;
		private ToolStripButton toolReservationList;
		private ToolStripButton toolGuestAdd;
		private ToolStripButton toolGuestList;
		private ToolStripButton toolRoomList;
		private ToolStripButton toolRoomAdd;
		private ToolStripContainer toolStripContainer1;
		private ToolStripSeparator toolSeperatorGuestsAndNewVersion;
		private ToolStripLabel toolNewVersion;
		private ArrivingAndLeavingTodayControl ucArrivingLeavingToday;
		private MenuStrip mainMenu;
		private ToolStrip toolStrip;
		private ToolStripButton toolSave;
		private ToolStripButton toolPrint;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem mnuFileSave;
		private ToolStripMenuItem mnuFilePrint;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolSeparatorMessage;
		private ToolStripMenuItem mnuToolsErrors;
		private ToolStripButton toolError;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mnuManagementReferrers;
		private ToolStripMenuItem mnuManagementRatePeriods;
		private ToolStripMenuItem mnuManagementReservationstatuses;
		private ToolStripMenuItem mnuManagementPaymentMethods;
		private ToolStripMenuItem mnuManagementRoomAttributes;
		private ToolStripMenuItem mnuManagementRoomTypes;
		private ToolStripMenuItem mnuReports;
		private ToolStripMenuItem mnuReportsInvoice;
		private ToolStripMenuItem mnuReportsGroupByReferrer;
		private ToolStripMenuItem mnuReportsReservationOverview;
		private ToolStripMenuItem mnuReportsRoomOccupancy;
		private ToolStripMenuItem mnuReportsRoomStatusChange;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem mnuFileExport;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem mnuManagementHolidays;
		private ToolStripMenuItem mnuHelpSendSuggestion;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem mnuHelpFollowTwitter;
		private ToolStripSeparator toolStripMenuItem7;
		private ToolStripSeparator toolStripMenuItem8;
		private ToolStripSeparator toolStripMenuItem9;
		private ToolStripMenuItem mnuToolsMassCreateRooms;
		private ToolStripButton toolReservationAdd;
		private ToolStripSeparator toolStripSeparator2;
		private ToggleToolStripButton toolCalendarLocked;

		#region Dispose

		/// <summary>
		/// Disposes the designer container when there is one, then lets the base form release its
		/// own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds every menu item, toolbar button and view, sets their designer captions and lays
		/// them out; the captions are replaced with translated texts afterwards by InitializeTexts.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof (MainForm));
			toolStripContainer1 = new ToolStripContainer();
			mainMenu = new MenuStrip();
			mnuFile = new ToolStripMenuItem();
			mnuFileSave = new ToolStripMenuItem();
			mnuFileExport = new ToolStripMenuItem();
			toolStripMenuItem5 = new ToolStripSeparator();
			mnuFilePrint = new ToolStripMenuItem();
			toolStripMenuItem1 = new ToolStripSeparator();
			mnuFileExit = new ToolStripMenuItem();
			mnuManagement = new ToolStripMenuItem();
			mnuManagementGuests = new ToolStripMenuItem();
			mnuManagementRooms = new ToolStripMenuItem();
			mnuManagementReservations = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripSeparator();
			mnuManagementHolidays = new ToolStripMenuItem();
			mnuManagementPaymentMethods = new ToolStripMenuItem();
			mnuManagementRatePeriods = new ToolStripMenuItem();
			mnuManagementReferrers = new ToolStripMenuItem();
			mnuManagementReservationstatuses = new ToolStripMenuItem();
			mnuManagementRoomAttributes = new ToolStripMenuItem();
			mnuManagementRoomTypes = new ToolStripMenuItem();
			mnuReports = new ToolStripMenuItem();
			mnuReportsInvoice = new ToolStripMenuItem();
			mnuReportsReservationOverview = new ToolStripMenuItem();
			toolStripMenuItem4 = new ToolStripSeparator();
			mnuReportsRoomOccupancy = new ToolStripMenuItem();
			mnuReportsRoomStatusChange = new ToolStripMenuItem();
			toolStripMenuItem3 = new ToolStripSeparator();
			mnuReportsGroupByReferrer = new ToolStripMenuItem();
			mnuTools = new ToolStripMenuItem();
			mnuToolsMassCreateRooms = new ToolStripMenuItem();
			toolStripMenuItem8 = new ToolStripSeparator();
			mnuToolsLanguage = new ToolStripMenuItem();
			mnuToolsOptions = new ToolStripMenuItem();
			toolStripMenuItem9 = new ToolStripSeparator();
			mnuToolsErrors = new ToolStripMenuItem();
			mnuHelp = new ToolStripMenuItem();
			mnuHelpHelp = new ToolStripMenuItem();
			toolStripMenuItem6 = new ToolStripSeparator();
			mnuHelpSendSuggestion = new ToolStripMenuItem();
			mnuHelpFollowTwitter = new ToolStripMenuItem();
			toolStripMenuItem7 = new ToolStripSeparator();
			mnuHelpAbout = new ToolStripMenuItem();
			toolStrip = new ToolStrip();
			toolStripSeparator1 = new ToolStripSeparator();
			toolSeperatorGuestsAndNewVersion = new ToolStripSeparator();
			toolSeparatorMessage = new ToolStripSeparator();
			toolStripSeparator2 = new ToolStripSeparator();
			ucPlannerControl = new VisualCalendarRenderer();
			ucArrivingLeavingToday = new ArrivingAndLeavingTodayControl();
			toolSave = new ToolStripButton();
			toolPrint = new ToolStripButton();
			toolReservationList = new ToolStripButton();
			toolReservationAdd = new ToolStripButton();
			toolRoomList = new ToolStripButton();
			toolRoomAdd = new ToolStripButton();
			toolGuestList = new ToolStripButton();
			toolGuestAdd = new ToolStripButton();
			toolCalendarLocked = new ToggleToolStripButton();
			toolNewVersion = new ToolStripLabel();
			toolError = new ToolStripButton();
			toolStripContainer1.ContentPanel.SuspendLayout();
			toolStripContainer1.TopToolStripPanel.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			mainMenu.SuspendLayout();
			toolStrip.SuspendLayout();
			SuspendLayout();
			// 
			// toolStripContainer1
			// 
			toolStripContainer1.BottomToolStripPanelVisible = false;
			toolStripContainer1.ContentPanel.AutoScroll = true;
			toolStripContainer1.ContentPanel.Controls.Add(ucPlannerControl);
			toolStripContainer1.ContentPanel.Controls.Add(ucArrivingLeavingToday);
			toolStripContainer1.ContentPanel.Size = new Size(640, 431);
			toolStripContainer1.Dock = DockStyle.Fill;
			toolStripContainer1.LeftToolStripPanelVisible = false;
			toolStripContainer1.Location = new Point(0, 0);
			toolStripContainer1.Name = "toolStripContainer1";
			toolStripContainer1.RightToolStripPanelVisible = false;
			toolStripContainer1.Size = new Size(640, 480);
			toolStripContainer1.TabIndex = 8;
			toolStripContainer1.Text = "toolStripContainer1";
			toolStripContainer1.TopToolStripPanel.Controls.Add(mainMenu);
			toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip);
			// 
			// mainMenu
			// 
			mainMenu.Dock = DockStyle.None;
			mainMenu.Items.AddRange(new ToolStripItem[] {mnuFile, mnuManagement, mnuReports, mnuTools, mnuHelp});
			mainMenu.Location = new Point(0, 0);
			mainMenu.Name = "mainMenu";
			mainMenu.Size = new Size(640, 24);
			mainMenu.TabIndex = 4;
			mainMenu.Text = "menuStrip1";
			// 
			// mnuFile
			// 
			mnuFile.DropDownItems.AddRange(new ToolStripItem[] {mnuFileSave, mnuFileExport, toolStripMenuItem5, mnuFilePrint, toolStripMenuItem1, mnuFileExit});
			mnuFile.Name = "mnuFile";
			mnuFile.Size = new Size(37, 20);
			mnuFile.Text = "&File";
			// 
			// mnuFileSave
			// 
			mnuFileSave.Name = "mnuFileSave";
			mnuFileSave.ShortcutKeys = Keys.Control | Keys.S;
			mnuFileSave.Size = new Size(150, 22);
			mnuFileSave.Text = "&Save";
			// 
			// mnuFileExport
			// 
			mnuFileExport.Name = "mnuFileExport";
			mnuFileExport.ShortcutKeys = Keys.Control | Keys.O;
			mnuFileExport.Size = new Size(150, 22);
			mnuFileExport.Text = "Export";
			// 
			// toolStripMenuItem5
			// 
			toolStripMenuItem5.Name = "toolStripMenuItem5";
			toolStripMenuItem5.Size = new Size(147, 6);
			// 
			// mnuFilePrint
			// 
			mnuFilePrint.Name = "mnuFilePrint";
			mnuFilePrint.ShortcutKeys = Keys.Control | Keys.P;
			mnuFilePrint.Size = new Size(150, 22);
			mnuFilePrint.Text = "Print";
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new Size(147, 6);
			// 
			// mnuFileExit
			// 
			mnuFileExit.Name = "mnuFileExit";
			mnuFileExit.ShortcutKeys = Keys.Control | Keys.X;
			mnuFileExit.Size = new Size(150, 22);
			mnuFileExit.Text = "E&xit";
			// 
			// mnuManagement
			// 
			mnuManagement.DropDownItems.AddRange(new ToolStripItem[] {mnuManagementGuests, mnuManagementRooms, mnuManagementReservations, toolStripMenuItem2, mnuManagementHolidays, mnuManagementPaymentMethods, mnuManagementRatePeriods, mnuManagementReferrers, mnuManagementReservationstatuses, mnuManagementRoomAttributes, mnuManagementRoomTypes});
			mnuManagement.Name = "mnuManagement";
			mnuManagement.Size = new Size(90, 20);
			mnuManagement.Text = "Management";
			// 
			// mnuManagementGuests
			// 
			mnuManagementGuests.Name = "mnuManagementGuests";
			mnuManagementGuests.ShortcutKeys = Keys.Control | Keys.G;
			mnuManagementGuests.Size = new Size(230, 22);
			mnuManagementGuests.Text = "Guests";
			// 
			// mnuManagementRooms
			// 
			mnuManagementRooms.Name = "mnuManagementRooms";
			mnuManagementRooms.ShortcutKeys = Keys.Control | Keys.R;
			mnuManagementRooms.Size = new Size(230, 22);
			mnuManagementRooms.Text = "Rooms";
			// 
			// mnuManagementReservations
			// 
			mnuManagementReservations.Name = "mnuManagementReservations";
			mnuManagementReservations.ShortcutKeys = Keys.Control | Keys.E;
			mnuManagementReservations.Size = new Size(230, 22);
			mnuManagementReservations.Text = "Reservations";
			// 
			// toolStripMenuItem2
			// 
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(227, 6);
			// 
			// mnuManagementHolidays
			// 
			mnuManagementHolidays.Name = "mnuManagementHolidays";
			mnuManagementHolidays.ShortcutKeys = Keys.Control | Keys.H;
			mnuManagementHolidays.Size = new Size(230, 22);
			mnuManagementHolidays.Text = "[Holidays]";
			// 
			// mnuManagementPaymentMethods
			// 
			mnuManagementPaymentMethods.Name = "mnuManagementPaymentMethods";
			mnuManagementPaymentMethods.ShortcutKeys = Keys.Control | Keys.M;
			mnuManagementPaymentMethods.Size = new Size(230, 22);
			mnuManagementPaymentMethods.Text = "[Payment methods]";
			// 
			// mnuManagementRatePeriods
			// 
			mnuManagementRatePeriods.Name = "mnuManagementRatePeriods";
			mnuManagementRatePeriods.ShortcutKeys = Keys.Control | Keys.D;
			mnuManagementRatePeriods.Size = new Size(230, 22);
			mnuManagementRatePeriods.Text = "[Rate period]";
			// 
			// mnuManagementReferrers
			// 
			mnuManagementReferrers.Name = "mnuManagementReferrers";
			mnuManagementReferrers.ShortcutKeys = Keys.Control | Keys.F;
			mnuManagementReferrers.Size = new Size(230, 22);
			mnuManagementReferrers.Text = "[Referrer]";
			// 
			// mnuManagementReservationstatuses
			// 
			mnuManagementReservationstatuses.Name = "mnuManagementReservationstatuses";
			mnuManagementReservationstatuses.ShortcutKeys = Keys.Control | Keys.U;
			mnuManagementReservationstatuses.Size = new Size(230, 22);
			mnuManagementReservationstatuses.Text = "[Reservation statuses]";
			// 
			// mnuManagementRoomAttributes
			// 
			mnuManagementRoomAttributes.Name = "mnuManagementRoomAttributes";
			mnuManagementRoomAttributes.ShortcutKeys = Keys.Control | Keys.A;
			mnuManagementRoomAttributes.Size = new Size(230, 22);
			mnuManagementRoomAttributes.Text = "[Room attributes]";
			// 
			// mnuManagementRoomTypes
			// 
			mnuManagementRoomTypes.Name = "mnuManagementRoomTypes";
			mnuManagementRoomTypes.ShortcutKeys = Keys.Control | Keys.T;
			mnuManagementRoomTypes.Size = new Size(230, 22);
			mnuManagementRoomTypes.Text = "[Room types]";
			// 
			// mnuReports
			// 
			mnuReports.DropDownItems.AddRange(new ToolStripItem[] {mnuReportsInvoice, mnuReportsReservationOverview, toolStripMenuItem4, mnuReportsRoomOccupancy, mnuReportsRoomStatusChange, toolStripMenuItem3, mnuReportsGroupByReferrer});
			mnuReports.Name = "mnuReports";
			mnuReports.Size = new Size(59, 20);
			mnuReports.Text = "Reports";
			// 
			// mnuReportsInvoice
			// 
			mnuReportsInvoice.Name = "mnuReportsInvoice";
			mnuReportsInvoice.ShortcutKeys = Keys.Control | Keys.Alt | Keys.I;
			mnuReportsInvoice.Size = new Size(249, 22);
			mnuReportsInvoice.Text = "Invoice";
			// 
			// mnuReportsReservationOverview
			// 
			mnuReportsReservationOverview.Name = "mnuReportsReservationOverview";
			mnuReportsReservationOverview.ShortcutKeys = Keys.Control | Keys.Alt | Keys.R;
			mnuReportsReservationOverview.Size = new Size(249, 22);
			mnuReportsReservationOverview.Text = "Reservation overview";
			// 
			// toolStripMenuItem4
			// 
			toolStripMenuItem4.Name = "toolStripMenuItem4";
			toolStripMenuItem4.Size = new Size(246, 6);
			// 
			// mnuReportsRoomOccupancy
			// 
			mnuReportsRoomOccupancy.Name = "mnuReportsRoomOccupancy";
			mnuReportsRoomOccupancy.ShortcutKeys = Keys.Control | Keys.Alt | Keys.O;
			mnuReportsRoomOccupancy.Size = new Size(249, 22);
			mnuReportsRoomOccupancy.Text = "Room occupancy";
			// 
			// mnuReportsRoomStatusChange
			// 
			mnuReportsRoomStatusChange.Name = "mnuReportsRoomStatusChange";
			mnuReportsRoomStatusChange.ShortcutKeys = Keys.Control | Keys.Alt | Keys.S;
			mnuReportsRoomStatusChange.Size = new Size(249, 22);
			mnuReportsRoomStatusChange.Text = "Room status change";
			// 
			// toolStripMenuItem3
			// 
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new Size(246, 6);
			// 
			// mnuReportsGroupByReferrer
			// 
			mnuReportsGroupByReferrer.Name = "mnuReportsGroupByReferrer";
			mnuReportsGroupByReferrer.ShortcutKeys = Keys.Control | Keys.Alt | Keys.E;
			mnuReportsGroupByReferrer.Size = new Size(249, 22);
			mnuReportsGroupByReferrer.Text = "Group by referrer";
			// 
			// mnuTools
			// 
			mnuTools.DropDownItems.AddRange(new ToolStripItem[] {mnuToolsMassCreateRooms, toolStripMenuItem8, mnuToolsLanguage, mnuToolsOptions, toolStripMenuItem9, mnuToolsErrors});
			mnuTools.Name = "mnuTools";
			mnuTools.Size = new Size(61, 20);
			mnuTools.Text = "Options";
			// 
			// mnuToolsMassCreateRooms
			// 
			mnuToolsMassCreateRooms.Name = "mnuToolsMassCreateRooms";
			mnuToolsMassCreateRooms.Size = new Size(173, 22);
			mnuToolsMassCreateRooms.Text = "Mass create rooms";
			// 
			// toolStripMenuItem8
			// 
			toolStripMenuItem8.Name = "toolStripMenuItem8";
			toolStripMenuItem8.Size = new Size(170, 6);
			// 
			// mnuToolsLanguage
			// 
			mnuToolsLanguage.Name = "mnuToolsLanguage";
			mnuToolsLanguage.Size = new Size(173, 22);
			mnuToolsLanguage.Text = "Language";
			// 
			// mnuToolsOptions
			// 
			mnuToolsOptions.Name = "mnuToolsOptions";
			mnuToolsOptions.Size = new Size(173, 22);
			mnuToolsOptions.Text = "[Options]";
			// 
			// toolStripMenuItem9
			// 
			toolStripMenuItem9.Name = "toolStripMenuItem9";
			toolStripMenuItem9.Size = new Size(170, 6);
			// 
			// mnuToolsErrors
			// 
			mnuToolsErrors.Name = "mnuToolsErrors";
			mnuToolsErrors.Size = new Size(173, 22);
			mnuToolsErrors.Text = "[Errors]";
			// 
			// mnuHelp
			// 
			mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {mnuHelpHelp, toolStripMenuItem6, mnuHelpSendSuggestion, mnuHelpFollowTwitter, toolStripMenuItem7, mnuHelpAbout});
			mnuHelp.Name = "mnuHelp";
			mnuHelp.Size = new Size(44, 20);
			mnuHelp.Text = "&Help";
			// 
			// mnuHelpHelp
			// 
			mnuHelpHelp.Name = "mnuHelpHelp";
			mnuHelpHelp.ShortcutKeys = Keys.F1;
			mnuHelpHelp.Size = new Size(181, 22);
			mnuHelpHelp.Text = "&Help";
			// 
			// toolStripMenuItem6
			// 
			toolStripMenuItem6.Name = "toolStripMenuItem6";
			toolStripMenuItem6.Size = new Size(178, 6);
			// 
			// mnuHelpSendSuggestion
			// 
			mnuHelpSendSuggestion.Name = "mnuHelpSendSuggestion";
			mnuHelpSendSuggestion.Size = new Size(181, 22);
			mnuHelpSendSuggestion.Text = "&Send Suggestion";
			// 
			// mnuHelpFollowTwitter
			// 
			mnuHelpFollowTwitter.Name = "mnuHelpFollowTwitter";
			mnuHelpFollowTwitter.Size = new Size(181, 22);
			mnuHelpFollowTwitter.Text = "&Follow us on Twitter";
			// 
			// toolStripMenuItem7
			// 
			toolStripMenuItem7.Name = "toolStripMenuItem7";
			toolStripMenuItem7.Size = new Size(178, 6);
			// 
			// mnuHelpAbout
			// 
			mnuHelpAbout.Name = "mnuHelpAbout";
			mnuHelpAbout.ShortcutKeys = Keys.Control | Keys.B;
			mnuHelpAbout.Size = new Size(181, 22);
			mnuHelpAbout.Text = "&About";
			// 
			// toolStrip
			// 
			toolStrip.Dock = DockStyle.None;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] {toolSave, toolPrint, toolStripSeparator1, toolReservationList, toolReservationAdd, toolRoomList, toolRoomAdd, toolGuestList, toolGuestAdd, toolStripSeparator2, toolCalendarLocked, toolSeperatorGuestsAndNewVersion, toolNewVersion, toolSeparatorMessage, toolError});
			toolStrip.Location = new Point(3, 24);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new Size(554, 25);
			toolStrip.TabIndex = 5;
			toolStrip.Text = "toolStrip1";
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);
			// 
			// toolSeperatorGuestsAndNewVersion
			// 
			toolSeperatorGuestsAndNewVersion.Name = "toolSeperatorGuestsAndNewVersion";
			toolSeperatorGuestsAndNewVersion.Size = new Size(6, 25);
			toolSeperatorGuestsAndNewVersion.Visible = false;
			// 
			// toolSeparatorMessage
			// 
			toolSeparatorMessage.Name = "toolSeparatorMessage";
			toolSeparatorMessage.Size = new Size(6, 25);
			toolSeparatorMessage.Visible = false;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(6, 25);
			// 
			// ucPlannerControl
			// 
			ucPlannerControl.Cursor = Cursors.Default;
			ucPlannerControl.Dock = DockStyle.Fill;
			ucPlannerControl.Font = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			ucPlannerControl.Location = new Point(0, 54);
			ucPlannerControl.Name = "ucPlannerControl";
			ucPlannerControl.Size = new Size(640, 377);
			ucPlannerControl.TabIndex = 0;
			ucPlannerControl.Text = "plannerControl1";
			// 
			// ucArrivingLeavingToday
			// 
			ucArrivingLeavingToday.Dock = DockStyle.Top;
			ucArrivingLeavingToday.Location = new Point(0, 0);
			ucArrivingLeavingToday.Name = "ucArrivingLeavingToday";
			ucArrivingLeavingToday.Size = new Size(640, 54);
			ucArrivingLeavingToday.TabIndex = 1;
			// 
			// toolSave
			// 
			toolSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolSave.Image = (Image) resources.GetObject("toolSave.Image");
			toolSave.ImageTransparentColor = Color.Magenta;
			toolSave.Name = "toolSave";
			toolSave.Size = new Size(23, 22);
			toolSave.Text = "toolStripButton1";
			// 
			// toolPrint
			// 
			toolPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolPrint.Image = (Image) resources.GetObject("toolPrint.Image");
			toolPrint.ImageTransparentColor = Color.Magenta;
			toolPrint.Name = "toolPrint";
			toolPrint.Size = new Size(23, 22);
			toolPrint.Text = "toolStripButton2";
			// 
			// toolReservationList
			// 
			toolReservationList.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolReservationList.Image = (Image) resources.GetObject("toolReservationList.Image");
			toolReservationList.ImageTransparentColor = Color.Magenta;
			toolReservationList.Name = "toolReservationList";
			toolReservationList.Size = new Size(23, 22);
			toolReservationList.Text = "toolStripButton1";
			// 
			// toolReservationAdd
			// 
			toolReservationAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolReservationAdd.Image = (Image) resources.GetObject("toolReservationAdd.Image");
			toolReservationAdd.ImageTransparentColor = Color.Magenta;
			toolReservationAdd.Name = "toolReservationAdd";
			toolReservationAdd.Size = new Size(23, 22);
			toolReservationAdd.Text = "AddReservation";
			// 
			// toolRoomList
			// 
			toolRoomList.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolRoomList.Image = (Image) resources.GetObject("toolRoomList.Image");
			toolRoomList.ImageTransparentColor = Color.Magenta;
			toolRoomList.Name = "toolRoomList";
			toolRoomList.Size = new Size(23, 22);
			toolRoomList.Text = "toolStripButton1";
			// 
			// toolRoomAdd
			// 
			toolRoomAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolRoomAdd.Image = (Image) resources.GetObject("toolRoomAdd.Image");
			toolRoomAdd.ImageTransparentColor = Color.Magenta;
			toolRoomAdd.Name = "toolRoomAdd";
			toolRoomAdd.Size = new Size(23, 22);
			toolRoomAdd.Text = "toolStripButton1";
			// 
			// toolGuestList
			// 
			toolGuestList.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolGuestList.Image = (Image) resources.GetObject("toolGuestList.Image");
			toolGuestList.ImageTransparentColor = Color.Magenta;
			toolGuestList.Name = "toolGuestList";
			toolGuestList.Size = new Size(23, 22);
			toolGuestList.Text = "toolStripButton1";
			// 
			// toolGuestAdd
			// 
			toolGuestAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolGuestAdd.Image = (Image) resources.GetObject("toolGuestAdd.Image");
			toolGuestAdd.ImageTransparentColor = Color.Magenta;
			toolGuestAdd.Name = "toolGuestAdd";
			toolGuestAdd.Size = new Size(23, 22);
			toolGuestAdd.Text = "toolStripButton1";
			// 
			// toolCalendarLocked
			// 
			toolCalendarLocked.Image = (Image) resources.GetObject("toolCalendarLocked.Image");
			toolCalendarLocked.ImageOff = (Image) resources.GetObject("toolCalendarLocked.ImageOff");
			toolCalendarLocked.ImageOn = (Image) resources.GetObject("toolCalendarLocked.ImageOn");
			toolCalendarLocked.ImageTransparentColor = Color.Magenta;
			toolCalendarLocked.Name = "toolCalendarLocked";
			toolCalendarLocked.Size = new Size(112, 22);
			toolCalendarLocked.CurrentState = ToggleToolStripButton.ToggleState.Off;
			toolCalendarLocked.Text = "[Calendar locked]";
			toolCalendarLocked.TextOff = null;
			toolCalendarLocked.TextOn = null;
			// 
			// toolNewVersion
			// 
			toolNewVersion.ActiveLinkColor = Color.FromArgb(255, 51, 56);
			toolNewVersion.Image = (Image) resources.GetObject("toolNewVersion.Image");
			toolNewVersion.IsLink = true;
			toolNewVersion.LinkColor = Color.FromArgb(255, 51, 56);
			toolNewVersion.Margin = new Padding(2, 1, 0, 2);
			toolNewVersion.Name = "toolNewVersion";
			toolNewVersion.Size = new Size(16, 22);
			toolNewVersion.Visible = false;
			// 
			// toolError
			// 
			toolError.DisplayStyle = ToolStripItemDisplayStyle.Text;
			toolError.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			toolError.ForeColor = Color.Red;
			toolError.Image = (Image) resources.GetObject("toolError.Image");
			toolError.ImageTransparentColor = Color.Magenta;
			toolError.Name = "toolError";
			toolError.Size = new Size(182, 22);
			toolError.Text = "Blablabla happened .. Click me";
			toolError.Visible = false;
			// 
			// MainForm
			// 
			AutoScaleDimensions = new SizeF(6F, 14F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			ClientSize = new Size(640, 480);
			Controls.Add(toolStripContainer1);
			Font = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			Icon = (Icon) resources.GetObject("$this.Icon");
			KeyPreview = true;
			MainMenuStrip = mainMenu;
			MinimumSize = new Size(640, 480);
			Name = "MainForm";
			StartPosition = FormStartPosition.Manual;
			Text = "MainForm";
			toolStripContainer1.ContentPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.PerformLayout();
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			mainMenu.ResumeLayout(false);
			mainMenu.PerformLayout();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Starts true and is overwritten in OnLoad; the form's later checks read this field rather
		/// than asking DBService again.
		/// </summary>
		private bool _isDatabaseReachable = true;
		/// <summary>
		/// One-shot timer: its Tick handler stops it first, so the trial and welcome dialogs open
		/// once, 150 ms after loading ends.
		/// </summary>
		private readonly Timer _delayedActions = new Timer();

		public MainForm()
		{
			Log.Debug("Constructor MainForm");
		}

		/// <summary>
		/// When the database is unreachable, both views are kept hidden on every activation so only
		/// the error label is visible; otherwise the calendar is repainted.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			if (_isDatabaseReachable)
			{
				ucPlannerControl.Redraw();
			}
			else
			{
				ucPlannerControl.Visible = false;
				ucArrivingLeavingToday.Visible = false;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Runs before the reachability check and before any Translator call, because it makes
			// the configuration and translator active and may update the database.
			InitializeApplication();

			// Read after the configuration is active, since the error text below shows
			// Config.DatabaseLocation.
			_isDatabaseReachable = DBService.IsDatabaseLocationReachable;

			// The designer controls are created here rather than in the constructor, so they exist
			// only from this point on.
			InitializeComponent();
			// Under Mono the auto-sized top panel measures itself as a flow, which on a wide window
			// leaves one row and hides the toolbar under the calendar, and the toolbar keeps the
			// width of its first items, so a button shown later (error, new version) has no room.
			toolStripContainer1.TopToolStripPanel.AutoSize = false;
			// Size.Empty asks for the unconstrained preferred size, so the toolbar widens to fit
			// every visible item each time it lays out.
			toolStrip.Layout += (sender, e) => toolStrip.Width = toolStrip.GetPreferredSize(Size.Empty).Width;
			InitializeTexts();
			InitializeForm();
			// Must run before InitializeEvents: restoring window state, location, size and the
			// lock state here would otherwise fire the handlers that write those values back to
			// Config.
			InitializeDefaults();
			InitializeEvents();

			// If DB is unavailable, the error must notified
			// after InitializeComponent... to make sure that the
			// error is placed over any other control.
			if (!_isDatabaseReachable)
			{
				// The label fills the content panel and shows the translated message with the
				// configured database location inserted.
				toolStripContainer1.ContentPanel.Controls.Add(new Label
				                                              {
				                                              	Dock = DockStyle.Fill,
				                                              	TextAlign = ContentAlignment.MiddleCenter,
																Font = new Font(Font.FontFamily, 14),
																ForeColor = Color.Red,
				                                              	Text = Translator.Get(CustomFormText.MainForm, "DatabaseLocationUnavailable", Config.DatabaseLocation)
				                                              });
				// Hidden now, not only on activation, so neither view paints (and reads the
				// database) before the window is first activated.
				ucPlannerControl.Visible = false;
				ucArrivingLeavingToday.Visible = false;
			}
			else
			{
				// With the database in reach, the calendar loads its data and paints once before
				// the window is shown.
				ucPlannerControl.ForceReloadAndRedraw();
			}

			// Starts the delayed dialogs only after every control is built and wired.
			_delayedActions.Start();
		}

		/// <summary>
		/// Prepares configuration, license location, database and translator, in that order, before
		/// any control exists.
		/// </summary>
		private void InitializeApplication()
		{
			#region Initialize Configuration

			// The configured file name comes from the application settings; the license file takes
			// its base name with a fixed extension, for example a setting of "hope.xml" gives
			// "hope.sdg".
			string shortConfigFileName = ConfigurationManager.AppSettings.Get("ConfigFile");
			string licenseFileName     = Path.GetFileNameWithoutExtension(shortConfigFileName) + ".sdg";

			// When the derived license name equals this fixed name, ignoring case, a different
			// fixed name is used instead.
			if (licenseFileName.Equals("config.sdg", StringComparison.OrdinalIgnoreCase)) licenseFileName = "altavex.sdg";

			// Both names are resolved to locations under the application data folder before use.
			licenseFileName     = FileHelper.CreateApplicationDataLocation(licenseFileName);
			string configFileName = FileHelper.CreateApplicationDataLocation(shortConfigFileName);

			Security.Security.LicenseFileLocation = licenseFileName;
			// Sets the license location before the configuration becomes active, so later license
			// checks read the right file.
			Configurator.CreateActive(configFileName);

			#endregion

			#region Do DB Backup & Update

			// Create a backup
			if (DBService.IsDatabaseLocationReachable)
				DatabaseBackup.Run();

			// The backup above is taken before the update runs, so a copy exists from before any
			// schema change.
			if (DBService.IsDatabaseLocationReachable)
				DBService.Instance.UpdateDatabase();

			#endregion

			#region Initialize Default Translator

			// Created after the configuration is active; every Translator.Get call in this form
			// depends on it.
			Translator.CreateActive(null);

			#endregion
		}

		/// <summary>
		/// Applies translated texts to message-box buttons, menus, title and tooltips; it runs at
		/// load and again on every language change.
		/// </summary>
		private void InitializeTexts()
		{
			#region Initialize MessageBox Manager

			// Registers only once, because this method runs again on each language change.
			if (!MessageBoxManager.IsRegistered)
				MessageBoxManager.Register();

			Common.MessageBoxManager.Abort = Translator.Get(MessageBoxText.Abort);
			Common.MessageBoxManager.Cancel = Translator.Get(MessageBoxText.Cancel);
			Common.MessageBoxManager.Ignore = Translator.Get(MessageBoxText.Ignore);
			Common.MessageBoxManager.No = Translator.Get(MessageBoxText.No);
			Common.MessageBoxManager.OK = Translator.Get(MessageBoxText.OK);
			Common.MessageBoxManager.Retry = Translator.Get(MessageBoxText.Retry);
			Common.MessageBoxManager.Yes = Translator.Get(MessageBoxText.Yes);

			#endregion

			mnuFile.Text = Translator.Get(MenuText.File);
			mnuFileSave.Text = Translator.Get(MenuText.Save);
			mnuFilePrint.Text = Translator.Get(MenuText.Print);
			mnuFileExport.Text = Translator.Get(MenuText.Export);
			mnuFileExit.Text = Translator.Get(MenuText.Exit);

			mnuManagement.Text = Translator.Get(MenuText.Management);
			mnuManagementGuests.Text = Translator.Get(MenuText.Guests);
			mnuManagementRooms.Text = Translator.Get(MenuText.Rooms);
			mnuManagementReservations.Text = Translator.Get(MenuText.Reservations);
			mnuManagementHolidays.Text = Translator.Get(MenuText.Holidays);
			mnuManagementPaymentMethods.Text = Translator.Get(MenuText.PaymentMethods);
			mnuManagementRatePeriods.Text = Translator.Get(MenuText.RatePeriods);
			mnuManagementReferrers.Text = Translator.Get(MenuText.Referrers);
			mnuManagementReservationstatuses.Text = Translator.Get(MenuText.Reservationstatuses);
			mnuManagementRoomAttributes.Text = Translator.Get(MenuText.RoomAttributes);
			mnuManagementRoomTypes.Text = Translator.Get(MenuText.RoomTypes);

			mnuReports.Text = Translator.Get(MenuText.Reports);
			mnuReportsGroupByReferrer.Text = Translator.Get(MenuText.ReportsCreateGroupByReferrer);
			mnuReportsInvoice.Text = Translator.Get(MenuText.ReportsCreateInvoice);
			mnuReportsReservationOverview.Text = Translator.Get(MenuText.ReportsReservationOverview);
			mnuReportsRoomOccupancy.Text = Translator.Get(MenuText.ReportsRoomOccupancy);
			mnuReportsRoomStatusChange.Text = Translator.Get(MenuText.ReportsRoomStatusChange);

			mnuTools.Text = Translator.Get(MenuText.Tools);
			mnuToolsErrors.Text = Translator.Get(MenuText.Errors);
			mnuToolsLanguage.Text = Translator.Get(MenuText.Language);
			mnuToolsOptions.Text = Translator.Get(MenuText.Options);
			mnuToolsMassCreateRooms.Text = Translator.Get(MenuText.MassCreateRooms);

			mnuHelp.Text = Translator.Get(MenuText.Help);
			mnuHelpAbout.Text = Translator.Get(MenuText.About);
			mnuHelpHelp.Text = Translator.Get(MenuText.Help);
			mnuHelpSendSuggestion.Text = Translator.Get(MenuText.RequestFeature);
			mnuHelpFollowTwitter.Text = Translator.Get(MenuText.FollowOnTwitter);

			Text = Translator.Get(CustomFormText.MainForm, "Title");

			toolPrint.ToolTipText = Translator.Get(ToolbarText.PrintCalendar);
			toolSave.ToolTipText = Translator.Get(ToolbarText.SaveCalendar);
			toolReservationList.ToolTipText = Translator.Get(ToolbarText.ReservationList);
			toolReservationAdd.ToolTipText = Translator.Get(ToolbarText.ReservationAdd);
			toolGuestAdd.ToolTipText = Translator.Get(ToolbarText.GuestAdd);
			toolGuestList.ToolTipText = Translator.Get(ToolbarText.GuestList);
			toolRoomAdd.ToolTipText = Translator.Get(ToolbarText.RoomAdd);
			toolRoomList.ToolTipText = Translator.Get(ToolbarText.RoomList);
			toolNewVersion.ToolTipText = Translator.Get(ToolbarText.NewVersion);
			toolCalendarLocked.ToolTipText = Translator.Get(ToolbarText.CalendarLocked);
			toolCalendarLocked.TextOn = Translator.Get(ToolbarText.CalendarLockedStateOn);
			toolCalendarLocked.TextOff = Translator.Get(ToolbarText.CalendarLockedStateOff);

			// The calendar's texts are always set, but the arriving/leaving strip is only
			// translated when the database can be read.
			ucPlannerControl.InitializeLanguage();
			if (_isDatabaseReachable)
				ucArrivingLeavingToday.InitializeText();
		}

		private void InitializeForm()
		{
			// Fills the language submenu; the LanguageChanged handler later ticks the entry whose
			// Tag matches the chosen language.
			mnuToolsLanguage.DropDownItems.AddRange(Languages.Instance.CreateMenu());
			RefreshCalendarFont();
			// Initialize loads the visible reservations, which needs the database.
			if (_isDatabaseReachable)
				ucPlannerControl.Initialize();
            // Sets the delay before the trial and welcome dialogs; the timer is started at the end
            // of OnLoad.
            _delayedActions.Interval = 150;
		}

		private void InitializeEvents()
		{
			// Every error raised through ErrorHelper shows the red toolbar button with a shortened
			// message.
			ErrorHelper.ErrorRaised += ShowErrorToolButton;

            // A disabled window shows a grey background, an enabled one white.
            EnabledChanged += (sender, e) => BackColor = Enabled ? Color.White : Color.FromArgb(210, 210, 210);
			LocationChanged += (sender, e) =>
			{
				// Location is saved only in the normal state, so maximized or minimized positions
				// never overwrite the stored one.
				if (WindowState == FormWindowState.Normal)
				{
					Config.MainFormLocation = Location;
				}
			};
			// Normal size is saved and the maximized flag cleared; maximizing only sets the flag
			// and keeps the last normal size; minimizing changes nothing.
			SizeChanged += (sender, e) =>
			               	{
			               		if (WindowState == FormWindowState.Normal)
			               		{
			               			Config.IsMainFormMaximized = false;
			               			Config.MainFormSize = Size;
			               		}
			               		else if (WindowState == FormWindowState.Maximized)
			               		{
			               			Config.IsMainFormMaximized = true;
			               		}
			               	};
			mnuFileSave.Click += (sender, e) => SaveCalendar();
			mnuFileExport.Click += (sender, e) => ExportCalendar();
			mnuFilePrint.Click += (sender, e) => PrintCalendar();
			mnuFileExit.Click += (sender, e) => Close();
			mnuManagementGuests.Click += (sender, e) => FormLoader.ShowListGuest(this);
			mnuManagementRooms.Click += (sender, e) => FormLoader.ShowListRoom(this);
			mnuManagementReservations.Click += (sender, e) => FormLoader.ShowListReservation(this);
			mnuManagementHolidays.Click += (sender, e) => FormLoader.ShowListGeneric<Holiday, Holidays>(this);
			mnuManagementPaymentMethods.Click += (sender, e) => FormLoader.ShowListGeneric<PaymentMethod, PaymentMethods>(this);
			mnuManagementRatePeriods.Click += (sender, e) => FormLoader.ShowListGeneric<RatePeriod, RatePeriods>(this);
			mnuManagementReferrers.Click += (sender, e) => FormLoader.ShowListGeneric<Referrer, Referrers>(this);
			mnuManagementReservationstatuses.Click += (sender, e) => FormLoader.ShowListGeneric<ReservationStatus, ReservationStatuses>(this);
			mnuManagementRoomAttributes.Click += (sender, e) => FormLoader.ShowListGeneric<RoomAttribute, RoomAttributes>(this);
			mnuManagementRoomTypes.Click += (sender, e) => FormLoader.ShowListGeneric<RoomType, RoomTypes>(this);
			// These reports open without a preselection, and the dated ones cover now to 30 days
			// later.
			mnuReportsInvoice.Click += (sender, e) => Hope.Controls.ActionLists.Actions.CreateInvoice(FindForm(), (List<BaseObject>) null);
			mnuReportsGroupByReferrer.Click += (sender, e) => Hope.Controls.ActionLists.Actions.CreateGroupByReferrerReport(FindForm(), DateTime.Now, DateTime.Now.AddDays(30));
			mnuReportsReservationOverview.Click += (sender, e) => Hope.Controls.ActionLists.Actions.CreateReservationOverviewReport(FindForm(), DateTime.Now, DateTime.Now.AddDays(30));
			mnuReportsRoomOccupancy.Click += (sender, e) => Hope.Controls.ActionLists.Actions.CreateRoomOccupancyReport(FindForm(), DateTime.Now, DateTime.Now.AddDays(30));
			mnuReportsRoomStatusChange.Click += (sender, e) => Hope.Controls.ActionLists.Actions.CreateRoomStatusChangeReport(FindForm(), DateTime.Now, DateTime.Now.AddDays(30));
			mnuToolsErrors.Click += (sender, e) => FormLoader.ShowErrorForm(this);
			// The options dialog gets two callbacks: one reloads both views after a room-type
			// display change, the other reapplies the calendar font.
			mnuToolsOptions.Click += (sender, e) => FormLoader.ShowOptions(this, 
			                                                           	ShowRoomTypeChanged,
			                                                           	RefreshCalendarFont);
			mnuToolsMassCreateRooms.Click += (sender, e) => FormLoader.ShowCreateRoomMass(this);
			mnuHelpHelp.Click += (sender, e) => WebHelper.LaunchBrowser("http://www.altavex.example/manual.aspx");
			mnuHelpSendSuggestion.Click += (sender, e) => WebHelper.LaunchBrowser("http://www.altavex.example/aboutus.aspx");
			mnuHelpFollowTwitter.Click += (sender, e) => WebHelper.LaunchBrowser("http://www.twitter.com/Altavex");
			mnuHelpAbout.Click += (sender, e) => FormLoader.ShowAbout(this);

		    // Runs once: the trial dialog appears without a valid license, then the welcome dialog
		    // if it is enabled and the database is reachable.
		    _delayedActions.Tick += (sender, e) =>
		                                {
                                            _delayedActions.Stop();
                                            if (!Security.Security.IsValidLicense())
                                                FormLoader.ShowTrial(this);
                                            // The welcome screen reads the database, so it needs it in reach.
                                            if (_isDatabaseReachable && Config.WelcomeFormShowOnNextStart)
                                                FormLoader.ShowWelcome(this);
		                                };

			// Re-translates the form, then ticks the language entry whose Tag is the same object
			// as the chosen language and unticks the rest.
			Languages.Instance.LanguageChanged += language =>
			                                      	{
			                                      		InitializeTexts();
			                                      		foreach (ToolStripMenuItem menuItem in mnuToolsLanguage.DropDownItems)
			                                      			menuItem.Checked = menuItem.Tag == language;
			                                      	};

			toolSave.Click += (sender, e) => SaveCalendar();
			toolPrint.Click += (sender, e) => PrintCalendar();
			toolReservationList.Click += (sender, e) => FormLoader.ShowListReservation(this);
			toolReservationAdd.Click += (sender, e) => FormLoader.ShowCreateReservation(this);
			toolGuestList.Click += (sender, e) => FormLoader.ShowListGuest(this);
			toolGuestAdd.Click += (sender, e) => FormLoader.ShowCreateGuest(this);
			toolRoomList.Click += (sender, e) => FormLoader.ShowListRoom(this);
			toolRoomAdd.Click += (sender, e) => FormLoader.ShowCreateRoom(this);

			toolNewVersion.Click += (sender, e) => WebHelper.LaunchBrowser("http://www.altavex.example/download.aspx");
			// Keeps the separator before the new-version link visible exactly when the link is.
			toolNewVersion.VisibleChanged += (sender, e) => toolSeperatorGuestsAndNewVersion.Visible = toolNewVersion.Visible;
			// Hides the error button before opening the error list, so it reappears only on the
			// next raised error.
			toolError.Click += (sender, e) =>
			                   	{
			                   		toolError.Visible = false;
			                   		FormLoader.ShowErrorForm(this);
			                   	};
			// Each toggle is saved to Config and applied to the calendar data, so a locked state
			// survives a restart.
			toolCalendarLocked.ToggleChanged += () =>
			{
				Config.CalendarLockedState = toolCalendarLocked.CurrentState;
				ucPlannerControl.Data.ReservationsLocked = Config.CalendarLockedState == ToggleToolStripButton.ToggleState.On;
			};

			// Both a change of the calendar's today and any change to the reservation collection
			// refresh the arriving/leaving strip.
			ucPlannerControl.TodayChanged += () => ucArrivingLeavingToday.RefreshView();
			ucArrivingLeavingToday.InitializeEvents();
			ucArrivingLeavingToday.ReservationClicked += item => FormLoader.ShowEditReservation(this, item);
			DBService.Instance.ReservationCollectionChanged += () => ucArrivingLeavingToday.RefreshView();

			// Any change to holidays reloads and repaints the calendar.
			DBService.Instance.NotifyChanges(typeof (Holiday), ucPlannerControl.ForceReloadAndRedraw);
		}

		/// <summary>
		/// Restores the window and calendar settings from Config; it runs before InitializeEvents,
		/// so nothing here is saved back.
		/// </summary>
		private void InitializeDefaults()
		{
			WindowState = Config.IsMainFormMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
			if (Config.MainFormLocation != Point.Empty) Location = Config.MainFormLocation;
			// Negative coordinates are moved to zero, so a stored location of (-8, 20) becomes (0,
			// 20).
			if (Location.X < 0) Location = new Point(0, Location.Y);
			if (Location.Y < 0) Location = new Point(Location.X, 0);
			if (Config.MainFormSize != Size.Empty) Size = Config.MainFormSize;
			// Chooses either high-quality antialiased rendering or fast, low-quality rendering for
			// the calendar, based on a system setting.
			if (SystemSettings.HighGraphicalQuality)
				ucPlannerControl.SetQuality(System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic, System.Drawing.Drawing2D.SmoothingMode.HighQuality,
					System.Drawing.Drawing2D.PixelOffsetMode.HighQuality, System.Drawing.Drawing2D.CompositingQuality.HighQuality,
					System.Drawing.Text.TextRenderingHint.AntiAliasGridFit);
			else
				ucPlannerControl.SetQuality(System.Drawing.Drawing2D.InterpolationMode.Low, System.Drawing.Drawing2D.SmoothingMode.None,
					System.Drawing.Drawing2D.PixelOffsetMode.None, System.Drawing.Drawing2D.CompositingQuality.HighSpeed,
					System.Drawing.Text.TextRenderingHint.SingleBitPerPixel);

			// Hidden first; the version check shows the link only if a newer version is reported.
			toolNewVersion.Visible = false;
			if (SystemSettings.CheckForNewVersionOnStartup)
				ShowButtonIfNewVersionExists();

			// The toggle handler is not attached yet, so the lock state is pushed to the calendar
			// data directly below.
			toolCalendarLocked.CurrentState = Config.CalendarLockedState;
			ucPlannerControl.Data.ReservationsLocked = toolCalendarLocked.CurrentState == ToggleToolStripButton.ToggleState.On;
		}

		/// <summary>
		/// Undoes the message-box registration made in InitializeTexts once the window has closed.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (MessageBoxManager.IsRegistered) MessageBoxManager.Unregister();
		}

		/// <summary>
		/// Builds the calendar font from the configured name and size; called at load and from the
		/// options dialog.
		/// </summary>
		private void RefreshCalendarFont()
		{
			ucPlannerControl.Font = new Font(Config.CalendarFontName, Config.CalendarFontSize);
		}

		/// <summary>
		/// Reloads the calendar and refreshes the arriving/leaving strip after the options dialog
		/// reports a room-type display change.
		/// </summary>
		private void ShowRoomTypeChanged()
		{
			ucPlannerControl.ForceReloadAndRedraw();
			ucArrivingLeavingToday.RefreshView();
		}

		/// <summary>
		/// Print, save and export all work on the date range currently shown in the calendar.
		/// </summary>
		private void PrintCalendar()
		{
			var printer = new PrintCalendarRenderer();
			printer.Print(this, ucPlannerControl.StartDate, ucPlannerControl.EndDate);
		}

		private void SaveCalendar()
		{
			SaveCalendarRenderer.Save(this, ucPlannerControl.StartDate, ucPlannerControl.EndDate);
		}

		private void ExportCalendar()
		{
			ExportCalendarRenderer.Export(this, ucPlannerControl.StartDate, ucPlannerControl.EndDate);
		}

		/// <summary>
		/// Expects a non-null message because its length is read; a 20-character message keeps its
		/// first 15 characters and gains "...", giving "Error: '&lt;15 chars&gt;...'. Click me".
		/// </summary>
		private void ShowErrorToolButton(string message)
		{
			if (message.Length > MaximumErrorMessageLengthInToolbar)
				message = message.Substring(0, MaximumErrorMessageLengthInToolbar) + "...";

			toolError.Text = "Error: '" + message + "'. Click me";
			toolError.Visible = true;
		}

		/// <summary>
		/// ActionEngine.Execute receives the version check and a continuation that takes its bool
		/// result; the continuation sets the link and its separator to that result.
		/// </summary>
		private void ShowButtonIfNewVersionExists()
		{
			ActionEngine.Execute(() => WebHelper.IsNewVersionAvailable("http://www.altavex.example/version.aspx"),
			                      isNewVersionAvailable =>
			                      	{
			                      		toolNewVersion.Visible = isNewVersionAvailable;
			                      		toolSeperatorGuestsAndNewVersion.Visible = isNewVersionAvailable;
			                      	});
		}
	}
}
