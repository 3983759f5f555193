using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration
{
    /// <summary>
    /// Класс описывает тип стен
    /// </summary>
    public class WallTypeGapInformation
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public WallTypeGapInformation()
        {
         
        }
        /// <summary>
        /// unique identifier of Element e - not the Type!!! because revit does not allow
        /// to acces it by this way  
        /// </summary>
        private int _elementId;
        public int ElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }
        /// <summary>
        /// UniqueId the same as previous
        /// </summary>
        private string _uniqueId;
        public string UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }
        /// <summary>
        /// Type name
        /// </summary>
        private string _typeName;
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }
        /// <summary>
        /// Type's family name
        /// </summary>
        private string _typeFamilyName;
        public string TypeFamilyName
        {
            get { return _typeFamilyName; }
            set { _typeFamilyName = value; }
        }
        /// <summary>
        /// Gap distance which is to be applied 
        /// while proccessing walls
        /// </summary>
        private double _gapDistance;
        public double GapDistance
        {
            get { return _gapDistance; }
            set { _gapDistance = value; }
        }
        /// <summary>
        /// Determines if unjoin is to be done
        /// or not. This is needed, because walls
        /// can remain unjoined while doing their
        /// processing
        /// </summary>
        private bool _allowJoins;
        public bool AllowJoins
        {
            get { return _allowJoins; }
            set { _allowJoins = value; }
        }
    }

    /// <summary>
    /// Класс описывает XML-информацию для типа стен
    /// </summary>
    public class WallTypesXmlInformation
    {
         /// <summary>
         /// This is returned when a wall type has no record. It is true, so walls of unknown types
         /// report that unjoining is allowed.
         /// </summary>
         const bool _defaultIfUnjoinAllowed = true;
        public List<WallTypeGapInformation> _wallTypes;
        #region Ctor
        /// <summary>
        /// Класс содержит конструктор
        /// </summary>
        public WallTypesXmlInformation()
        {
            _wallTypes = new List<WallTypeGapInformation>();
        }
        #endregion
        #region Methods 
        /// <summary>
        /// Метод возвращает набор XML-информации для типа стен по его имени
        /// </summary>
        public WallTypeGapInformation GetTypeInformation(string typeName)
        {
            if (_wallTypes != null)
            {
                WallTypeGapInformation wi = null;
                try
                {
                    wi = _wallTypes.Where(x => x.TypeName.Equals(typeName)).FirstOrDefault();
                }
                catch { }
                return wi;
            }
            return null;
        }
        /// <summary>
        /// Метод возвращает набор XML-информации для типа стен 
        /// как по типу, так и по семейству
        /// </summary>
        public WallTypeGapInformation GetTypeInformation(string typeName, string familyName)
        {
            if (_wallTypes != null)
            {
                WallTypeGapInformation wi = null;
                try
                {
                    wi = _wallTypes.Where(x => x.TypeName.Equals(typeName) && x.TypeFamilyName.Equals(familyName)).FirstOrDefault();
                }
                catch { }
                return wi;
            }
            return null;
        }
        /// <summary>
        /// Добавление и обновление дополнительной информации о типе
        /// </summary>
        public void AddUpdateType(WallTypeGapInformation gapInfo)
        {
            if (_wallTypes != null)
            {
                if (IsInList(gapInfo))
                {
                    WallTypeGapInformation existing = GetTypeInformation(gapInfo.TypeName, gapInfo.TypeFamilyName);
                    Update(gapInfo, existing);
                }
                else
                {
                    _wallTypes.Add(gapInfo);
                }
            }
            else
            {
                _wallTypes = new List<WallTypeGapInformation>() { gapInfo };
            }
        }
        /// <summary>
        /// Метод генерирует информацию о типе из уже созданного типа
        /// </summary>
        public WallTypeGapInformation AddUpdateType(Element e)
        {
            if (_wallTypes != null)
            {
                Parameter p1 = e.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                Parameter p2 = e.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME);

                if (p1 != null && p2 != null)
                {
                    WallTypeGapInformation wi = GetTypeInformation(p1.AsString(), p2.AsString());
                    if (wi == null)
                    {
                        wi = FromElement(e);
                        _wallTypes.Add(wi);
                    }

                    return wi;
                }
                return null;
            }
            else
            {
                WallTypeGapInformation wi = this.FromElement(e);
                _wallTypes = new List<WallTypeGapInformation>() { wi };

                return wi;
            }
        }
        /// <summary>
        /// Метод извлекает информацию о типе стены
        /// </summary>
        private WallTypeGapInformation FromElement(Element e)
        {
            WallTypeGapInformation wi = new WallTypeGapInformation();
            // When a parameter is missing, the exception is swallowed and a record with only its
            // earlier fields set is still returned and may be added.
            try
            {
                wi.AllowJoins = true;
                wi.ElementId = e.Id.IntegerValue;
                wi.UniqueId = e.UniqueId;
                wi.GapDistance = 0.0;
                wi.TypeName = e.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME).AsString();
                wi.TypeFamilyName = e.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME).AsString();
            }
            catch { }

            return wi;
        }
        /// <summary>
        /// Метод переносит новую информацию о типе в существующую запись
        /// </summary>
        private void Update(WallTypeGapInformation newInfo, 
            WallTypeGapInformation oldInfo)
        {
            oldInfo.AllowJoins = newInfo.AllowJoins;
            oldInfo.ElementId = newInfo.ElementId;
            oldInfo.GapDistance = newInfo.GapDistance;
            oldInfo.TypeFamilyName = newInfo.TypeFamilyName;
            oldInfo.TypeName = newInfo.TypeName;
            oldInfo.UniqueId = newInfo.UniqueId;
        }
        /// <summary>
        /// Метод проверяет наличие информации о типе в списке
        /// </summary>
        public bool IsInList(WallTypeGapInformation gapInfo)
        {
            if(gapInfo != null && _wallTypes != null)
            {
                try
                {
                    return _wallTypes.Any(x => x.TypeName.Equals(gapInfo.TypeName)
                                             &&
                                             x.TypeFamilyName.Equals(gapInfo.TypeFamilyName));
                }
                catch { }
            }
            return false;
        }
        /// <summary>
        /// Метод получает расстояние зазора для типа стены
        /// </summary>
        internal double GetGapDistanceForType(Wall wall, 
            double defaultGapDistance = 0.0)
        {
            if (wall != null && wall.WallType != null)
            {
                try
                {
                    WallTypeGapInformation info = this.GetTypeInformation(
                        wall.WallType.Name,
                        wall.WallType.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME).AsString());
                    if (info != null)
                    {
                        return info.GapDistance;
                    }
                }
                catch
                {

                }
            }

            return defaultGapDistance;
        }
        /// <summary>
        /// Метод получает доступ к размыканию типов стен
        /// </summary>
        internal bool GetIfUnjoinIsAllowed(Wall wall)
        {
            if (wall != null && wall.WallType != null)
            {
                try
                {
                    WallTypeGapInformation info = this.GetTypeInformation(
                        wall.WallType.Name,
                        wall.WallType.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME).AsString());
                    if (info != null)
                    {
                        return info.AllowJoins;
                    }
                }
                catch
                {

                }
            }

            return _defaultIfUnjoinAllowed;
        }
        #endregion
    }
}
