/*
 * Fluent NHibernate maps that tie each model class to a table whose columns follow the property
 * names. SessionFactoryBuilder finds them by scanning the model assembly.
 */
using FluentNHibernate.Mapping;

namespace Meltalix.DB.Model
{
    public class KontrahenciMap : ClassMap<Kontrahenci>
    {
        public KontrahenciMap()
        {
            // With no generator set, an int key is treated as identity, so the id is filled in
            // when Save inserts the row.
            Id(x => x.Id);
            Map(x => x.OptimaLogin);
            Map(x => x.ScanSale);
            Map(x => x.EvaEnable);
            Map(x => x.EvaApiId);
            Map(x => x.Aktywny);
        }
    }

    public class DaneFakturyMap : ClassMap<DaneFaktury>
    {
        public DaneFakturyMap()
        {
            Id(x => x.Id);
            Map(x => x.DataSkanowania);
            Map(x => x.PdfName);
            // References makes a many-to-one foreign key to Kontrahenci.
            References(x => x.Kontrahent);
            // Fluent NHibernate stores enums by name by default.
            Map(x => x.Status);
            Map(x => x.TypeDoc);
        }
    }

    public class WorkersMap : ClassMap<Workers>
    {
        public WorkersMap()
        {
            Id(x => x.Id);
            Map(x => x.UserFk);
            // Stored exactly as given. The tests put an encrypted Base64 value here.
            Map(x => x.PassFk);
        }
    }

    public class WorkersLogMap : ClassMap<WorkersLog>
    {
        public WorkersLogMap()
        {
            Id(x => x.Id);
            References(x => x.Worker);
            Map(x => x.Data);
            Map(x => x.Success);
            Map(x => x.Error);
        }
    }
}
