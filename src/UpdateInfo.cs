/*
 * Serializable holder for a language, a component and an id string, all set by the constructor and
 * changeable through properties.
 */
using System;

namespace ClrLib
{
    [Serializable()]
    public class UpdateInfo
    {
        string language;
        string component;
        string id;

        public string sLanguage
        {
            get { return language; }
            set { language = value; }
        }
        public string sComponent
        {
            get { return component; }
            set { component = value; }
        }
        public string sId
        {
            get { return id; }
            set { id = value; }
        }

        public UpdateInfo(string sLanguage, string sComponent, string sId)
        {
            this.sLanguage = sLanguage;
            this.sComponent = sComponent;
            this.sId = sId;
        }
    }
}
