/*
 * Sets the process-wide ContextApp.PROGRAM_TYP from the ProgramFk app setting.
 */
using Common.Enums;
using System;
using System.Configuration;

namespace Meltalix.Business
{
    public static class AppLoader
    {
        public static void LoadProgramFkTyp()
        {
            // Parsing is case-sensitive. A missing setting throws ArgumentNullException and an
            // unknown name throws ArgumentException.
            ContextApp.PROGRAM_TYP = Enum.Parse<ProgramFkTyp>(ConfigurationManager.AppSettings["ProgramFk"]);
        }
    }
}
