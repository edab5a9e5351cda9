/*
 * Data holder that pairs a user ID with a class and a role, and also carries the role name and a
 * ClassTree string.
 */
namespace NorvaTra.Entities
{
    public class BradavanUserRole
    {
        public int UserID { get; set; }
        public int ClassID { get; set; }
        public int RoleID { get; set; }
        public string RoleName { get; set; }
        public string ClassTree { get; set; }
    }
}
