/*
 * Pairs an AlarmMode value with a text description; both come from the constructor and either can
 * be replaced later through its property.
 */
using System;
using APIInterfaces;

namespace Talrelia.SystemManager.HandsetManager
{
    public class AlarmModeDescription 
    {
        AlarmMode _mode;
        string _description = String.Empty;

        public AlarmModeDescription(AlarmMode mode, string description)
        {
            _mode = mode;
            _description = description;
        }

        public AlarmMode Mode
        {
            get {return _mode;}
            set {_mode = value;}
        }

        public string Description
        {
            get {return _description;}
            set {_description = value;}
        }
    }
}
