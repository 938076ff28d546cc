using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Test.DataBase.UI")]
[assembly: InternalsVisibleTo("QuotationUI")]
