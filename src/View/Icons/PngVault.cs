/*
 * Loads a fixed set of icons from embedded resources into static read-only fields, using
 * ReflectionHelper.GetImage with namespace-style resource names. All fields load together, in the
 * order written, when the class is first used. The same Image instances are then shared by every
 * caller, so an image disposed by one user is gone for all others.
 */
using System.Drawing;
using Dradavex.Common;

namespace Dradavex.View.Icons
{
    public static class PngVault
    {
        /// <summary>
        /// If any GetImage call here throws, the type initializer fails. Every later access to any
        /// field of this class then throws TypeInitializationException.
        /// </summary>
        public static readonly Image Plus_15x15 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.plus_15x15.png");
        public static readonly Image PlusDouble_19x9 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.plus_double_19x9.png");
        public static readonly Image Plus_19x19 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.plus_19x19.png");
        public static readonly Image Calendar = ReflectionHelper.GetImage("Dradavex.View.Icons.png.calendar.png");
        public static readonly Image Calendar_Add = ReflectionHelper.GetImage("Dradavex.View.Icons.png.calendar_add.png");
        /// <summary>
        /// The size in this field name is not in the resource name edit.png; the same holds for
        /// New_16x16, RecycleBin_16x16 and View_16x16.
        /// </summary>
        public static readonly Image Edit_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.edit.png");
        public static readonly Image Eraser_Small = ReflectionHelper.GetImage("Dradavex.View.Icons.png.eraser_small.png");
        public static readonly Image New_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.new.png");
        public static readonly Image RecycleBin_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.recyclebin.png");
        public static readonly Image Search_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.search_16x16.png");
        public static readonly Image View_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.view.png");
        public static readonly Image ArrowDouble_16x14 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.arrow_double_16x14.png");
        public static readonly Image ArrowRight_16x14 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.arrow_right_16x14.png");
        public static readonly Image ArrowLeft_16x14 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.arrow_left_16x14.png");
        public static readonly Image Cog_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.cog_16x16.png");
        public static readonly Image Save_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.save_16x16.png");
        /// <summary>
        /// Calculator_16x16 and Calculator_NotAutomatic_16x16 load two separate resources,
        /// calculator.png and calculator_notautomatic.png.
        /// </summary>
        public static readonly Image Calculator_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.calculator.png");
        public static readonly Image Calculator_NotAutomatic_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.calculator_notautomatic.png");
        public static readonly Image Print_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.print.png");
        public static readonly Image Pdf_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.pdf.png");
        public static readonly Image RedFlag_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.redflag.png");
        public static readonly Image Rtf_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.rtf_16x16.png");
        public static readonly Image Info_12x12 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.info_12x12.png");
        public static readonly Image ArrowDown_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.arrow_down_16x16.png");
        public static readonly Image Delete_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.delete_16x16.png");
        public static readonly Image Revert_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.revert_16x16.png");
        public static readonly Image Question_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.question_16x16.png");
        public static readonly Image QuestionGrey_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.question_grey_16x16.png");
        /// <summary>
        /// The only field named with a 24 in its size; every other name with a size uses 16 or
        /// less.
        /// </summary>
        public static readonly Image Twitter_24x24 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.twitter_24x24.png");
        public static readonly Image TwitterClose_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.twitter_close_16x16.png");
        public static readonly Image LockOpen_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.lock_open_16x16.png");
        public static readonly Image LockClosed_16x16 = ReflectionHelper.GetImage("Dradavex.View.Icons.png.lock_closed_16x16.png");
    }
}
