namespace FyberPlugin
{
	/** \brief The gender of the user. It will help the Fyber Marketplace to determine the ideal cut-off for SocialQuotient.*/
	public enum UserGender
	{
    		/// <summary>
    		/// Members are numbered by declaration order from 0, so inserting or reordering them
    		/// shifts the numbers of those that follow.
    		/// </summary>
    		male,
    		female,
    		other,
	};
	
	/** \brief The ethnicity of the user. It will help the Fyber Marketplace to determine the ideal cut-off for SocialQuotient.*/
	public enum UserEthnicity
	{
    	asian,
    	black,
    	hispanic,
    	indian,
    	middle_eastern,
    	native_american,
    	pacific_islander,
    	white,
    	other
	};
	
	/** \brief The sexual orientation of the user. It will help the Fyber Marketplace to determine the ideal cut-off for SocialQuotient.*/
	public enum UserSexualOrientation
	{
    	straight,
    	bisexual,
    	gay,
    	unknown
	};
	
	/** \brief The marital status of the user. It will help the Fyber Marketplace to determine the ideal cut-off for SocialQuotient.*/
	public enum UserMaritalStatus
	{
    		single,
    		relationship,
    		married,
    		divorced,
    		engaged
	};
	
	/** \brief The current education level of the user. It will help the Fyber Marketplace to determine the ideal cut-off for SocialQuotient.*/
	public enum UserEducation
	{
    		/// <summary>
    		/// Here other is 0 and none is 1, while the other enums put their fallback value last.
    		/// </summary>
    		other,
    		none,
    		high_school,
    		in_college,
    		some_college,
    		associates,
    		bachelors,
    		masters,
    		doctorate
	};
	
	/** \brief The current connection type of the user. It will be used to fine-tune the offers displayed by Fyber Marketplace depending on the ideal download size.*/
	public enum UserConnection
	{
    		/// <summary>
    		/// There are only two connection types, and no value stands for none or unknown.
    		/// </summary>
    		wifi,
    		three_g
	};
}
