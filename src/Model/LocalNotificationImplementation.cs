/*
 * Holds an ID and a description, both fixed at construction, and ToString joins them with an
 * underscore, so ID "a" with description "b" gives "a_b".
 */
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using UnityEngine;

namespace Velterel.Model
{
    public class LocalNotificationImplementation
    {
        public LocalNotificationImplementation(string id, string description)
        {
            ID = id;
            Description = description;
        }

        public string ID { get; private set; }

        public string Description { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}_{1}", ID, Description);
        }
    }
}
