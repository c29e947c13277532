/*
 * Defines the exceptions raised when activation or the instance counter fails, and the license
 * states that answer IsActive. Every exception derives from ActivationError, so a single catch
 * takes any of them. The states share LicenseStateComponent, an AppComponent, so a caller can hold
 * any state and ask only whether it counts as active. ExpiringState derives from ActiveState, so
 * it answers true.
 */
using System;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Library;


namespace License
{
    /// <summary>
    /// Wszystkie wyjatki zwiazane z aktywacja i licznikiem ilosci dostepnych wystapien
    /// aplikacji
    /// </summary>
    public class ActivationError : Exception { }
    /// <summary>
    /// These subclasses carry no data of their own, so a handler can tell the failures apart only
    /// by their type.
    /// </summary>
    public class EmptyCodeError : ActivationError { }
    public class InvalidCodeError : ActivationError { }
    public class ConectionError : ActivationError { }
    public class ConectionTimeOutError : ActivationError { }
    public class ConnectionHaveBeenBroken : ActivationError { }
    public class ElevatedPermisionsRequiredError : ActivationError { }
    public class ApplicationNotInstalledError : ActivationError { }
    public class CodeHaveBeedActivatedBefore : ActivationError { }
    public class CodeHasBeedUpdated : ActivationError { }
    public class BeforeActivationReturnOldDocError : ActivationError { }
    public class CodeHasBeedLocked : ActivationError { }
    public class UnhandeledRequest : ActivationError { }
    public class LicenseExpiredError : ActivationError { }
    public class CodeUnknownError : ActivationError { }
    public class InvalidPCError : ActivationError { }
    public class DBIsNotRuningError : ActivationError { }
    public class DBOperationError : ActivationError { }
    public class NullResponseError : ActivationError { }
    public class FailedToSaveLicense : ActivationError { }
    //---------------------------------------------------------------------------------
    /// <summary>
    /// Wszystkie stany aplikacji w czasie sprawdzania licencji takie jak 
    /// Aktywna, Nieaktywna, itd
    /// </summary>
    public abstract class LicenseStateComponent : AppComponent
    {
        //---------------------------------------------------------------------------------
        public abstract bool IsActive();
    }
    //---------------------------------------------------------------------------------
    public class UnKnownState : LicenseStateComponent
    {
        //---------------------------------------------------------------------------------
        public override bool IsActive()
        {
            // An unknown state is treated as inactive.
            return false;
        }
    }
    //---------------------------------------------------------------------------------
    public class ExpiredState : LicenseStateComponent
    {
        //---------------------------------------------------------------------------------
        public override bool IsActive()
        {
            // An expired license never counts as active.
            return false;
        }
    }
    //---------------------------------------------------------------------------------
    public class ActiveState : LicenseStateComponent
    {
        //---------------------------------------------------------------------------------
        public override bool IsActive()
        {
            // ExpiringState inherits this answer, so a license that is about to expire still
            // counts as active.
            return true;
        }
    }
    //---------------------------------------------------------------------------------
    public class ExpiringState : ActiveState{}
}
