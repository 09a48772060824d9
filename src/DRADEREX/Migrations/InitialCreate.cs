using DRADEREX.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace DRADEREX.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20230203135639_InitialCreate")]
    public partial class InitialCreate : Migration
    {
    }
}
