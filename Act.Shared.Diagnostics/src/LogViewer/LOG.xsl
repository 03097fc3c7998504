<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the log (ACTLOG.XML) into an HTML table, one row for each entry. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:L="urn:act-log" exclude-result-prefixes="L">
	<xsl:template match="/">
		<html>
			<head><title>Log</title></head>
			<body>
				<table border="1">
					<tr><th>Severity</th><th>Type</th><th>Time</th><th>Category</th><th>Message</th><th>Error type</th><th>Stack trace</th></tr>
					<xsl:for-each select="L:LOG/Session/Message">
						<tr>
							<td><xsl:value-of select="@Severity"/></td>
							<td><xsl:value-of select="@Type"/></td>
							<td><xsl:value-of select="@Timestamp"/></td>
							<td><xsl:value-of select="@Category"/></td>
							<td><xsl:value-of select="Message"/></td>
							<td><xsl:value-of select="ErrorType"/></td>
							<td><pre><xsl:value-of select="StackTrace"/></pre></td>
						</tr>
					</xsl:for-each>
				</table>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
