/*
 * Picks the accounting-program connector for a ProgramFkTyp and logs in while creating it, so the
 * returned IProgramFKClass is ready to load data and must be closed with Wyloguj.
 */
using Common.Enums;
using Common.FK.Optima;
using Data.Interfaces;
using Meltalix.Business;
using System;

namespace Common.FK.Core
{
    public static class ProgramFkLogger
    {
        public static IProgramFKClass Login(ProgramFkTyp typ, ContextApp context, string user, string password, string company)
        {
            switch (typ)
            {
                case ProgramFkTyp.Optima:
                    return new ProgramOptima(user, password, company);
                default:
                    // An enum value with no case here, such as an integer cast to ProgramFkTyp,
                    // throws instead of returning null.
                    throw new NotSupportedException(typ.ToString());
            }
        }
    }
}
