/*
 * Plain address and contact holders with no serializer attributes, bound by property name;
 * AdminGetModel nests both, and CondoGetModel nests the address.
 */
namespace ObteRa.JALDATIX_MODEL
{
    public partial class AddressModel
    {
        public string street { get; set; }

        public string number { get; set; }

        public string district { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string country { get; set; }

        public string zipcode { get; set; }

        public string complement { get; set; }
    }
    public class ContactsModel
    {
        public string externalId { get; set; }

        public string typeContact { get; set; }

        public string value { get; set; }

    }
}
