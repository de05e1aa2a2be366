namespace lordaLio.BraneFen
{
    public static class CadModelExtension
    {
        /// <summary>
        /// The project's group "house\name", added when the project does not hold it yet.
        /// </summary>
        public static Group NewGroup(Project project, string house, string name)
        {
            Group group;
            if (project.Groups.TryGetByName(house + "\\" + name, out group))
                return group;
            return project.Groups.Add(house + "\\" + name);
        }
    }
}
