using System;

namespace GarleNo
{
    /// <summary>
    /// Savoir si la propriété d'une class doit être ignorée lors d'un insert dans la DB
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InsertIgnoreAttribute : Attribute { }

    /// <summary>
    /// Savoir si la propriété d'une class doit être ignorée lors d'un update dans la DB
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpdateIgnoreAttribute : Attribute { }

    /// <summary>
    /// Savoir si c'est une propriété qui doit servir à aller chercher les infos dans un WHERE pour l'update dans la DB
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WhereAttribute : Attribute { }

    
}
