/*
 * Tool model for a command: its display and help texts, bitmap references, weights, keyword and
 * the command name it maps to. A new command is a user command of Document type with Weight and
 * StartWeight both at 30 and every string empty.
 */
namespace NCCustomizer.Core.Models.Tools
{
    public class Command : ToolBase
    {
        public Command(string uid)
            : base(uid)
        {
            this.IsUserCommand = true;
            this.Type = CommandType.Document;
            this.Caps = string.Empty;
            this.Weight = 30;
            this.StartWeight = 30;
            this.DisplayName = string.Empty;
            this.TooltipText = string.Empty;
            this.StatusText = string.Empty;
            this.BitmapDll = string.Empty;
            this.Icon = string.Empty;
            this.BitmapId = string.Empty;
            // BitmapIdInt starts at -1 while BitmapId starts empty; nothing here keeps the two in
            // step, so each must be set on its own.
            this.BitmapIdInt = -1;
            this.RealCommandName = string.Empty;
            this.Keyword = string.Empty;
        }

        public bool IsUserCommand { get; set; }

        /// <summary>
        /// Application is the enum's zero value, but the constructor sets Type to Document.
        /// </summary>
        public enum CommandType
        {
            Application, Document
        }

        public CommandType Type { get; set; }

        public string Caps { get; set; }

        public int Weight { get; set; }

        public int StartWeight { get; set; }

        public string DisplayName { get; set; }

        public string TooltipText { get; set; }

        public string StatusText { get; set; }

        public string BitmapDll { get; set; }

        public string Icon { get; set; }

        public string BitmapId { get; set; }

        public int BitmapIdInt { get; set; }

        public string RealCommandName { get; set; }

        public string Keyword { get; set; }
    }
}
