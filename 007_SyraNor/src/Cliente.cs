/*
 * Plain data holder for one client's code, name, database settings and administration URLs, with
 * settable properties and no logic.
 */
namespace SyraNor
{
    public class Cliente
    {
        public int code { get; set; }
        public string name { get; set; }
        public string databaseaddress { get; set; }
        public string databasename { get; set; }
        public string databaseuser { get; set; }
        public string databasepassword { get; set; }
        public string urladm { get; set; }
        public string nameurl { get; set; }

        public string stringconexao { get; set; }

    }
}
