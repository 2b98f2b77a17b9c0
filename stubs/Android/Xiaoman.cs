// Stand-in for the Xiaoman entry on the phone (addXiaomanEntry, showXiaoman on the activity): replies to the
// game's GameObject "ReciveAnddroidHelp" with SuccCallback/FaildCallback, Active_xiaoman and Close_Xiaoman.
namespace Android
{
    public static class Xiaoman
    {
        const string Receiver = "ReciveAnddroidHelp";
        public static bool EntryAdded;
        public static int Shows;

        /// <summary>Answers the entry's icon address (before '@') and its title.</summary>
        public static void addXiaomanEntry()
        {
            EntryAdded = true;
            GameActivity.Reply(Receiver, "SuccCallback", GameActivity.ServerOrigin + "/avatar.png@小满");
        }

        /// <summary>Opens the entry's page; the player leaves it at once.</summary>
        public static void showXiaoman()
        {
            if (!EntryAdded)
            {
                GameActivity.Reply(Receiver, "FaildCallback", "no entry");
                return;
            }
            Shows++;
            GameActivity.Print("xiaoman: entry shown");
            GameActivity.Reply(Receiver, "SuccCallback", "show");
            GameActivity.Reply(Receiver, "Active_xiaoman", "");
            GameActivity.Reply(Receiver, "Close_Xiaoman", "");
        }
    }
}
