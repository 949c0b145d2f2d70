/*
 * Keeps profile values for the test pages in one static dictionary keyed by property name only,
 * ignoring user and context, so a value written by one request is read by every later request in
 * the same process. GetPropertyValues fills each requested property from the dictionary when a
 * value was saved and leaves the others at their defaults, while SetPropertyValues overwrites by
 * name. Both lock the dictionary because requests may run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Profile;

namespace ControlesTelmerix.Tests
{
    /// <summary>Provedor de perfil em memória para a página do teste (os controles leem Profile "PageSize").</summary>
    public class PerfilMemoria : ProfileProvider
    {
        /// <summary>
        /// Static so it survives beyond each provider instance and request; this is what carries
        /// PageSize from the postback to the next GET.
        /// </summary>
        private static readonly Dictionary<string, object> Valores = new Dictionary<string, object>();

        public override string ApplicationName { get; set; } = "/";

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var valores = new SettingsPropertyValueCollection();
            foreach (SettingsProperty p in collection)
            {
                var v = new SettingsPropertyValue(p);
                lock (Valores)
                {
                    object salvo;
                    // A property never saved keeps the value SettingsPropertyValue derives on its
                    // own, such as the empty defaultValue that web.config gives PageSize.
                    if (Valores.TryGetValue(p.Name, out salvo))
                        v.PropertyValue = salvo;
                }
                valores.Add(v);
            }
            return valores;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            lock (Valores)
            {
                // Each value replaces any earlier entry under the same property name, storing the
                // raw PropertyValue.
                foreach (SettingsPropertyValue v in collection)
                    Valores[v.Name] = v.PropertyValue;
            }
        }

        public override int DeleteProfiles(ProfileInfoCollection profiles) { return 0; }
        public override int DeleteProfiles(string[] usernames) { return 0; }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { return 0; }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { return 0; }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { totalRecords = 0; return new ProfileInfoCollection(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { totalRecords = 0; return new ProfileInfoCollection(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { totalRecords = 0; return new ProfileInfoCollection(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { totalRecords = 0; return new ProfileInfoCollection(); }
    }
}
