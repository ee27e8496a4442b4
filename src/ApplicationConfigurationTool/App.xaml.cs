namespace ApplicationConfigurationTool
{
    public partial class App : System.Windows.Application
    {
    }
}
